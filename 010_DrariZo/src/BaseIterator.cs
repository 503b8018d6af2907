/*
 * Defines an abstract cursor over DriveItem values; subclasses implement Begin, MoveNext and
 * GetCurrent, and keep the item last reached in the protected m_Current field.
 */
namespace DrariZo
{
	public abstract class BaseIterator
	{
		//----------------------------------------------------
		protected DriveItem m_Current;
 
		//----------------------------------------------------
		protected BaseIterator()
		{
		}

		//----------------------------------------------------
		public abstract bool Begin();

		//----------------------------------------------------
		public abstract bool MoveNext();

		//----------------------------------------------------
		public abstract DriveItem GetCurrent();
	}
}
