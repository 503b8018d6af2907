/*
 * Holds a read-only snapshot of a Drive file or folder in DriveItem, and walks a list of them with
 * DriveItemIterator. DriveItem.GetIterator wraps a list in a new iterator. Callers call Begin to
 * reach the first element, then call MoveNext until it returns false, reading each element with
 * GetCurrent. The iterator keeps the caller's list reference, so changes to that list show up on
 * the next MoveNext.
 */
using System;
using System.Collections.Generic;
using Google.Apis.Drive.v2.Data;

namespace DrariZo
{
	public class DriveItemIterator : BaseIterator
	{
		protected IList<DriveItem> m_listItems;
		protected int m_nIndex = 0;

		//----------------------------------------------------
		public DriveItemIterator(ref IList<DriveItem> listItems)
		{
			m_listItems = listItems;
			// Index -1 places the cursor before the first element, so the first MoveNext lands on
			// index 0.
			m_nIndex = -1;
		}
		//----------------------------------------------------

		public override bool Begin()
		{
			// Resetting before advancing lets Begin restart a finished walk; for an empty list it
			// returns false and leaves m_Current as it was.
			m_nIndex = -1;
			return MoveNext();
		}
		//----------------------------------------------------

		public override bool MoveNext()
		{
			m_nIndex++;
			// With two items, indices 0 and 1 succeed and index 2 returns false; m_Current still
			// holds the last item, and further calls keep raising the index but still fail the
			// test.
			if (m_nIndex >= m_listItems.Count)
			{
				return false;
			}

			m_Current = m_listItems[m_nIndex];

			return true;
		}
		//----------------------------------------------------
		public override DriveItem GetCurrent()
		{
			// Returns null on a new iterator until a MoveNext has succeeded.
			return m_Current;
		}
		//----------------------------------------------------
	}

	//----------------------------------------------------
	public class DriveItem
	{
		private string _strName;
		private string _ID;
		private string _strExtension;
		private string _strURL;
		private bool _Folder;
		private bool _IsSharedWithMe;
 		private long  _FileSize;
		private DateTime _LastModifiedDate;

		//----------------------------------------------------
		public DriveItem( string strName, string strID, string strExt,  string strURL, bool bFolder, bool bIsSharedWithMe, long lFileSize, DateTime dtLastModifiedDate)
		{
			_strName = strName;
			_ID = strID;
			// A null extension or URL becomes String.Empty, so these two getters never return
			// null; the name and ID are stored exactly as given.
			_strExtension = (String.IsNullOrEmpty(strExt) == true) ?  String.Empty : strExt;
			_strURL = (String.IsNullOrEmpty(strURL) == true) ? String.Empty : strURL;
			_Folder = bFolder;
			_IsSharedWithMe = bIsSharedWithMe;
			_FileSize = lFileSize;
			_LastModifiedDate = dtLastModifiedDate;
 		}
		

		//----------------------------------------------------
		public string GetName()
		{
			return _strName;
		}

		//----------------------------------------------------
		public string GetID() { return _ID; }

		//----------------------------------------------------
		public string GetExtension()
		{
			return _strExtension;
		}

		//----------------------------------------------------
		public string GetURL()
		{
			return _strURL;
		}

		//----------------------------------------------------
		public bool GetIsFolder()
		{
			return _Folder;
		}

		//----------------------------------------------------
		public bool GetIsSharedWithMe()
		{
			return _IsSharedWithMe;
		}

		//----------------------------------------------------
		public long GetSize()
		{
			return _FileSize;
		}


		//----------------------------------------------------
		public DateTime GetLastModifiedDate()
		{
			return _LastModifiedDate;
		}

		//----------------------------------------------------
		public static DriveItemIterator GetIterator(ref IList<DriveItem> listItems)
		{
			// Neither this method nor the constructor assigns to the ref parameter, so the
			// caller's variable is left unchanged.
			return new DriveItemIterator(ref listItems);
		}
		//----------------------------------------------------
	}
}
