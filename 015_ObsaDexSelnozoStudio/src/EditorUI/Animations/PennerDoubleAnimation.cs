/*
 * Animates a double from From to To and ignores the default origin and destination values that WPF
 * passes in. On each tick it takes the clock's elapsed milliseconds and the Duration in
 * milliseconds and hands them to Ease, which picks the curve named by Equation. From, To and
 * Equation are dependency properties, so they can be bound or set in XAML. CreateInstanceCore
 * gives WPF a fresh instance when it clones the animation.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.Animations
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media.Animation;

    #endregion

    /// <summary>
    /// A double animation that eases from From to To along one of Robert Penner's easing equations.
    /// </summary>
    public class PennerDoubleAnimation : DoubleAnimationBase
    {
        [TypeConverter(typeof(PennerDoubleAnimationTypeConverter))]
        public enum Equations
        {
            Linear,
            ExpoEaseOut
        }

        public static readonly DependencyProperty EquationProperty = DependencyProperty.Register(
            "Equation", typeof(Equations), typeof(PennerDoubleAnimation), new PropertyMetadata(Equations.Linear));

        public static readonly DependencyProperty FromProperty = DependencyProperty.Register(
            "From", typeof(double), typeof(PennerDoubleAnimation), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ToProperty = DependencyProperty.Register(
            "To", typeof(double), typeof(PennerDoubleAnimation), new PropertyMetadata(0.0));

        public PennerDoubleAnimation()
        {
        }

        public PennerDoubleAnimation(Equations equation, double from, double to, Duration duration)
        {
            Equation = equation;
            From = from;
            To = to;
            Duration = duration;
        }

        [TypeConverter(typeof(PennerDoubleAnimationTypeConverter))]
        public Equations Equation
        {
            get { return (Equations)GetValue(EquationProperty); }
            set { SetValue(EquationProperty, value); }
        }

        public double From
        {
            get { return (double)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public double To
        {
            get { return (double)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
        {
            // Before the clock has a time, t is 0, which gives From as long as Duration has a time
            // span.
            double t = animationClock.CurrentTime.HasValue ? animationClock.CurrentTime.Value.TotalMilliseconds : 0;
            // An Automatic or Forever Duration has no time span, so d becomes 0 and Ease returns
            // To at once.
            double d = Duration.HasTimeSpan ? Duration.TimeSpan.TotalMilliseconds : 0;
            return Ease(Equation, t, From, To - From, d);
        }

        /// <summary>
        /// Value at time t of a change c from b over duration d.
        /// </summary>
        private static double Ease(Equations equation, double t, double b, double c, double d)
        {
            // At or past the end, and for a zero or negative duration, the value is exactly To,
            // and the division by d is never reached. At t = d the ExpoEaseOut formula alone would
            // give b + c(1 − 2^-10), about 0.999 of the change, and would not land on To.
            if (d <= 0 || t >= d)
            {
                return b + c;
            }
            switch (equation)
            {
                case Equations.ExpoEaseOut:
                    // Example: from 0 to 100 over 1000 ms, t = 100 gives 100 × (1 − 2^-1) = 50 and
                    // t = 500 gives 100 × (1 − 1/32) ≈ 96.9, so most of the change comes early.
                    return c * (-Math.Pow(2, -10 * t / d) + 1) + b;
                default:
                    // Linear and any other value use a straight proportion: from 0 to 100 over
                    // 1000 ms, t = 250 gives 25.
                    return c * t / d + b;
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PennerDoubleAnimation();
        }
    }
}
