/*
 * Holds an integer in the Value dependency property, which binds two-way by default. The
 * template's up and down buttons step it by one, clamped to Minimum..Maximum.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TELTATRO.WpfKit
{
	/// <summary>A text box for an integer with up and down buttons (template in Themes/Generic.xaml).</summary>
	public class IntegerUpDown : Control
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(int), typeof(IntegerUpDown),
			new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue));
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue));

		static IntegerUpDown()
		{
			// Makes the control look up its default style by its own type, so the template comes
			// from the theme dictionary.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(typeof(IntegerUpDown)));
		}

		public int Value
		{
			get { return (int)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public int Minimum
		{
			get { return (int)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		public int Maximum
		{
			get { return (int)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Either button may be missing from a template; that direction then simply has no
			// handler.
			if (GetTemplateChild("PART_Up") is ButtonBase up)
			{
				up.Click += (s, e) => Step(1);
			}
			if (GetTemplateChild("PART_Down") is ButtonBase down)
			{
				down.Click += (s, e) => Step(-1);
			}
		}

		/// <summary>The buttons move within Minimum..Maximum; typed values are left to the binding's validation.</summary>
		private void Step(int delta)
		{
			// Adding in long keeps int.MaxValue + 1 from wrapping to a negative number. With the
			// default Maximum, Value 2147483647 stepping up gives 2147483648, which clamps back to
			// 2147483647.
			long next = (long)Value + delta;
			Value = (int)System.Math.Max(Minimum, System.Math.Min(Maximum, next));
		}
	}
}
