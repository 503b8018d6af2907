/*
 * Converts between strings and PennerDoubleAnimation.Equations values for property editing. A
 * string is matched against each equation's name, and an equation value is turned back into its
 * name.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.Animations
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Globalization;

    #endregion

    public class PennerDoubleAnimationTypeConverter : TypeConverter
    {
        #region Methods (3 public)

        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(Enum));
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // Compares the text of value with each member name exactly and case-sensitively, and
            // returns the first match. Text that names no equation yields null rather than an
            // exception.
            foreach (Int32 equation in Enum.GetValues(typeof(PennerDoubleAnimation.Equations)))
            {
                if (Enum.GetName(typeof(PennerDoubleAnimation.Equations), equation) == value.ToString())
                {
                    return (PennerDoubleAnimation.Equations)equation;
                }
            }
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // A null value gives null; any other value is cast to the enum and its ToString gives
            // the member name.
            return value != null ? ((PennerDoubleAnimation.Equations)value).ToString() : null;
        }

        #endregion
    }
}
