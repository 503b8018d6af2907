using System;
using System.Collections.Generic;
using System.Drawing;

namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	/// <summary>
	/// A class to hold a complete set of properties
	/// </summary>
	public class PropertySpec
	{
		/// <summary>
		/// Constructor that creates a default instance of the PropertySpec. Creates 
		/// a default PropertySpec based on int, bool, double, and Color - the types of
		/// properties that Theme Editor is concerned with.
		/// </summary>
		public PropertySpec()
		{
			// All four lists start empty rather than null, so properties can be added straight
			// away.
			IntProperties = new List<SpecProperty<int>>();
			BoolProperties = new List<SpecProperty<bool>>();
			DoubleProperties = new List<SpecProperty<double>>();
			// Color is System.Drawing.Color, per the using directive, not the WPF media Color.
			ColorProperties = new List<SpecProperty<Color>>();
		}

		/// <summary>
		/// A list of the int property values
		/// </summary>
		public List<SpecProperty<int>> IntProperties;

		/// <summary>
		/// A list of the bool property values
		/// </summary>
		public List<SpecProperty<bool>> BoolProperties;

		/// <summary>
		/// A list of the double property values
		/// </summary>
		public List<SpecProperty<double>> DoubleProperties;

		/// <summary>
		/// A list of the Color property values
		/// </summary>
		public List<SpecProperty<Color>> ColorProperties;
	}

	/// <summary>
	/// A class to represent an integer range, used for discrete properties
	/// or discrete minimums and maximums
	/// </summary>
	public class IntRange
	{
		/// <summary>
		/// Constructor that assings the minimum and maximum in the range
		/// </summary>
		public IntRange(long min, long max)
		{
			// Minimum is not checked against Maximum, so an inverted range can be built. IsValid
			// reports it.
			Minimum = min;
			Maximum = max;
		}

		/// <summary>
		/// minimum value in the range
		/// </summary>
		public long Minimum { get; set; }

		/// <summary>
		/// maximum value in the range
		/// </summary>
		public long Maximum { get; set; }

		/// <summary>
		/// Gets a representation of the range as a string of the form
		/// [min - max]
		/// </summary>
		/// <returns>A string representation of the Range</returns>
		public override string ToString()
		{
			// For example "[3 - 7]".
			return string.Format("[{0} - {1}]", Minimum, Maximum);
		}

		/// <summary>
		/// Utility method to determine if the range is valid (that is,
		/// if the min is less than the max.
		/// </summary>
		/// <returns>True, if the min is less than the max, false otherwise</returns>
		public bool IsValid()
		{
			// Equal ends are valid, so [5 - 5] holds a single value.
			return Minimum.CompareTo(Maximum) <= 0;
		}

		/// <summary>
		/// Utility method to determine if the supplied value falls within
		/// the range (that is value >= min and value <= max)
		/// </summary>
		/// <param name="value">the value to test</param>
		/// <returns>True, if the supplied value falls within the bounds, false otherwise</returns>
		public bool ContainsValue(long value)
		{
			// Both ends are inclusive: [3 - 7] contains 3 and 7 but not 8.
			return (Minimum.CompareTo(value) <= 0) && !(value.CompareTo(Maximum) > 0);
		}

		/// <summary>
		/// Utility method to determine if this range falls within Range
		/// </summary>
		/// <param name="Range">the other IntRange to test</param>
		/// <returns>True, if this range falls within Range, false otherwise</returns>
		public bool IsInsideRange(IntRange Range)
		{
			// False whenever either range is inverted, whatever the bounds.
			return IsValid() && Range.IsValid()
					&& Range.ContainsValue(Minimum) && Range.ContainsValue(Maximum);
		}

		/// <summary>
		/// Utility method to determine if Range falls within this range
		/// </summary>
		/// <param name="Range">the other IntRange to test</param>
		/// <returns>True, if Range falls within this range, false otherwise</returns>
		public bool ContainsRange(IntRange Range)
		{
			// Same as IsInsideRange with the roles swapped. An inverted range on either side gives
			// false.
			return IsValid() && Range.IsValid()
					&& ContainsValue(Range.Minimum) && ContainsValue(Range.Maximum);
		}

		/// <summary>
		/// Utility to return the IntRange that is the intersection of this IntRange with
		/// the supplied Range. Returns null if there is no intersection.
		/// </summary>
		/// <param name="Range"></param>
		/// <returns>Returns an IntRange representing the intersection of two ranges, or
		/// null if they do not intersect.</returns>
		public IntRange Intersection(IntRange Range)
		{
			// Validity is not checked. [3 - 7] with [5 - 10] gives [5 - 7], [3 - 4] with [5 - 10]
			// gives null, and [3 - 5] with [5 - 9] gives [5 - 5].
			var intersectionMin = Math.Max(Range.Minimum, Minimum);
			var intersectionMax = Math.Min(Range.Maximum, Maximum);

			// intersectionMin should be less than intersectionMax. If not, the ranges don't intersect.
			return intersectionMin <= intersectionMax ? new IntRange(intersectionMin, intersectionMax) : null;
		}

		/// <summary>
		/// Utility to determine if two IntRange intersect each other.
		/// </summary>
		/// <param name="Range"></param>
		/// <returns>Returns true if the ranges intersect, false otherwise.</returns>
		public bool Intersects(IntRange Range)
		{
			// Ranges that only touch at one end still count as intersecting.
			return Intersection(Range) != null;
		}
	}

	/// <summary>
	/// A base class for a SpecProperty property
	/// </summary>
	public class SpecPropertyBase
	{
		/// <summary>
		/// Property: Name - the name of the property
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Property: Category - the category to which this property belongs
		/// </summary>
		public string PropertyCategory { get; set; }
	}

	/// <summary>
	/// A class to hold a property, with its name, category and value. Value is
	/// templated to allow the property to be any type.
	/// </summary>
	/// <typeparam name="T">The type of property value to define</typeparam>
	public class SpecProperty<T> : SpecPropertyBase
	{
		/// <summary>
		/// Initializes a new instance of the SpecProperty<T> class
		/// </summary>
		public SpecProperty()
		{
		}

		/// <summary>
		/// Initializes a new instance of the SpecProperty<T> class
		/// </summary>
		/// <param name="name">the name of the property</param>
		/// <param name="value">the value of the property</param>
		public SpecProperty(string name, T value)
		{
			// PropertyCategory stays null unless set separately.
			Name = name;
			Value = value;
		}

		/// <summary>
		/// Property: Value - the value of he property
		/// </summary>
		public T Value { get; set; }
	}
}
