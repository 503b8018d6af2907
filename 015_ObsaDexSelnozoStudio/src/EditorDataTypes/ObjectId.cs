using System;

namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	/// <summary>
	/// Represents an Id of an object. 
	/// </summary>
	public struct ObjectId : IComparable
	{
		/// <summary>
		/// Initializes a new insntace of hte <see cref="ObjectId"/> structure
		/// </summary>
		/// <param name="value">The <see cref="Int32"/> to initialize with.</param>
		public ObjectId(int value)
		{
			// Stored as a pointer-sized value, so the usable range depends on whether the process
			// is 32-bit or 64-bit.
			_Value = (IntPtr)value;
		}

		/// <summary>
		/// Initializes a new insntace of hte <see cref="ObjectId"/> structure
		/// </summary>
		/// <param name="value">The <see cref="Int64"/> to initialize with.</param>
		public ObjectId(long value)
		{
			// In a 32-bit process a value outside the Int32 range throws OverflowException.
			_Value = (IntPtr)value;
		}

		/// <summary>
		/// Returns a string representation of this class.
		/// </summary>
		/// <returns>A string reprsentation of this class.</returns>
		public override string ToString()
		{
			return _Value.ToString();
		}

		/// <summary>
		/// Returns the value of this class as an <see cref="int"/>.
		/// </summary>
		/// <returns></returns>
		public int ValueAsInt32()
		{
			// In a 64-bit process a stored value outside the Int32 range throws OverflowException.
			return _Value.ToInt32();
		}

		/// <summary>
		/// Returns the value of this class as an <see cref="long"/>.
		/// </summary>
		/// <returns></returns>
		public long ValueAsInt64()
		{
			return _Value.ToInt64();
		}

		/// <summary>
		/// Determines if this instance is equal to a given <see cref="int"/>.
		/// </summary>
		/// <param name="value">The <see cref="int"/> to compare.</param>
		/// <returns><see langword="true"/> if the ids are equal; <see langword="false"/> otherwise.</returns>
		public bool Equals(int value)
		{
			return _Value == (IntPtr)value;
		}

		/// <summary>
		/// Determines if this instance is equal to a given <see cref="long"/>.
		/// </summary>
		/// <param name="value">The <see cref="long"/> to compare.</param>
		/// <returns><see langword="true"/> if the ids are equal; <see langword="false"/> otherwise.</returns>
		public bool Equals(long value)
		{
			return _Value == (IntPtr)value;
		}
		
		/// <summary>
		/// Implicitly converts an instance of <see cref="long"/> to itself.
		/// </summary>
		/// <param name="value">The instance of <see cref="long"/>.</param>
		/// <returns>A new <see cref="ObjectId"/>.</returns>
		public static implicit operator ObjectId(long value)
		{
			// This implicit conversion can still throw OverflowException in a 32-bit process for
			// values outside the Int32 range.
			return new ObjectId() { _Value = (IntPtr)value };
		}

		/// <summary>
		/// Implicitly converts an instance of itself to a <see cref="long"/>.
		/// </summary>
		/// <param name="id">The instance to convert.</param>
		/// <returns>A converted instance of <see cref="long"/>.</returns>
		public static implicit operator long(ObjectId id)
		{
			return id.ValueAsInt64();
		}

		#region IComparable members

		/// <summary>
		/// Compares this instance to a specified object and indicates whether this instance precedes, follows, or appears in the same position in the sort order as the specified object.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>
		///   <para>Less than zero if this object is less than the <paramref name="obj" /> parameter.</para>
		///   <para>Zero if this object is equal to the <paramref name="obj" /> parameter.</para>
		///   <para>Greater than zero if this object is greater than the <paramref name="obj" /> parameter.</para>
		/// </returns>
		public int CompareTo(object obj)
		{
			// Null or a non-ObjectId always sorts after this instance, whichever side of the
			// comparison it is on.
			if(obj == null || !(obj is ObjectId))
			{
				return -1;
			}

			long thisValue = _Value.ToInt64();
			IntPtr value = ((ObjectId)obj)._Value;
			return thisValue.CompareTo(value.ToInt64());
		}
		#endregion

		#region Private Members
		/// <summary>
		/// The default instance holds zero. With no Equals(object) or GetHashCode override,
		/// dictionary keys compare through the default ValueType field comparison.
		/// </summary>
		IntPtr _Value;
		#endregion
	}
}
