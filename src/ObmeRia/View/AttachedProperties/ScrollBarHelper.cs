/*
 * Attached properties that fade scroll bars in when the mouse enters the Grid that directly holds
 * them, and out when it leaves. Setting IsScrollBarAnimated to true on a ScrollBar registers a
 * ScrollBarAnimation under its parent Grid, grouped by root Window in a static two-level
 * dictionary. The Grid's MouseEnter and MouseLeave are hooked once per Grid. The mouse handlers
 * find the window again by walking up the trees, then run every animation listed for that Grid.
 * When the window closes, its handlers are unhooked and its entry is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ObmeRia.View.AttachedProperties
{
	public class ScrollBarHelper
	{
		/// <summary>
		/// Animation Owner is the Window and value is a Dictory that contains all Grids with a Scrollbar and a List of ScrollBarAnimations
		/// </summary>
		static Dictionary<object, Dictionary<Grid, List<ScrollBarAnimation>>> WindowToAnimation = new Dictionary<object, Dictionary<Grid, List<ScrollBarAnimation>>>();

		public static readonly DependencyProperty IsScrollBarAnimated = DependencyProperty.RegisterAttached("IsScrollBarAnimated", typeof(bool), typeof(ScrollBarHelper), new UIPropertyMetadata(false, OnAnimateScrollbarChange));

		public static bool GetIsScrollBarAnimated(DependencyObject obj) { return (bool)obj.GetValue(IsScrollBarAnimated); }
		public static void SetIsScrollBarAnimated(DependencyObject obj, bool value) { obj.SetValue(IsScrollBarAnimated, value); }

		public static readonly DependencyProperty ScrollBarAnimatonAllowed = DependencyProperty.RegisterAttached("ScrollBarAnimatonAllowed", typeof(bool), typeof(ScrollBarHelper), new UIPropertyMetadata(true, OnScrollBarAnimatonAllowed));

		public static bool GetScrollBarAnimatonAllowed(DependencyObject obj) { return (bool)obj.GetValue(ScrollBarAnimatonAllowed); }
		public static void SetScrollBarAnimatonAllowed(DependencyObject obj, bool value) { obj.SetValue(ScrollBarAnimatonAllowed, value); }

		/// <summary>
		/// Does nothing on change. ScrollBarAnimation reads the value afresh on each mouse enter.
		/// </summary>
		private static void OnScrollBarAnimatonAllowed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}

		private static void OnAnimateScrollbarChange(object sender, DependencyPropertyChangedEventArgs e)
		{
			var ScrollBar = sender as ScrollBar;
			bool aNewAnimationState = (bool)e.NewValue;

			// Setting false does nothing. A bar whose parent is not a Grid, or whose tree root is
			// not a Window at this moment, is not registered, and nothing retries the
			// registration.
			if (ScrollBar != null && aNewAnimationState)
			{
				var scrollBarParent = ScrollBar.Parent as Grid;
				if (scrollBarParent != null)
				{
					var parentWindow = FindVisualTreeRoot(scrollBarParent) as Window;
					if (parentWindow != null)
					{
						if (!WindowToAnimation.ContainsKey(parentWindow))
						{
							WindowToAnimation.Add(parentWindow, new Dictionary<Grid, List<ScrollBarAnimation>>());
							// Closed is hooked only together with a window's first entry, so each
							// window gets one handler.
							parentWindow.Closed += new EventHandler(ParentWindow_Closed);
						}

						Dictionary<Grid, List<ScrollBarAnimation>> Grids = null;
						if (WindowToAnimation.TryGetValue(parentWindow, out Grids))
						{
							if (!Grids.ContainsKey(scrollBarParent))
							{
								var animations = new List<ScrollBarAnimation>();
								animations.Add(new ScrollBarAnimation(ScrollBar));
								Grids.Add(scrollBarParent, animations);

								scrollBarParent.MouseEnter += new MouseEventHandler(Parent_MouseEnter);
								scrollBarParent.MouseLeave += new MouseEventHandler(Parent_MouseLeave);
							}
							else
							{
								List<ScrollBarAnimation> animations = null;
								if (Grids.TryGetValue(scrollBarParent, out animations))
								{
									// A Grid keeps at most two animations, and any further bar in
									// it is not animated. Duplicates are not checked: toggling one
									// bar to false and back to true adds it a second time.
									if (animations.Count < 2)
										animations.Add(new ScrollBarAnimation(ScrollBar));
								}
							}
						}
					}
				}
			}
		}

		private static void ParentWindow_Closed(object sender, EventArgs e)
		{
			var senderWindow = sender as Window;
			if (senderWindow != null && WindowToAnimation.ContainsKey(senderWindow))
			{
				Dictionary<Grid, List<ScrollBarAnimation>> Grids = null;
				if (WindowToAnimation.TryGetValue(senderWindow, out Grids))
				{
					foreach (var aGridWithAnimations in Grids)
					{
						// A newly created delegate still removes the handler, because delegates
						// for the same static method compare equal.
						aGridWithAnimations.Key.MouseEnter -= new MouseEventHandler(Parent_MouseEnter);
						aGridWithAnimations.Key.MouseLeave -= new MouseEventHandler(Parent_MouseLeave);
					}
					senderWindow.Closed -= new EventHandler(ParentWindow_Closed);
				}
				WindowToAnimation.Remove(senderWindow);
			}
		}

		/// <summary>
		/// While the node is a Visual or Visual3D it climbs visual parents, and otherwise logical
		/// parents, returning the last non-null node. For a Grid inside a shown window that is the
		/// Window. A node with no parent is returned unchanged.
		/// </summary>
		private static DependencyObject FindVisualTreeRoot(DependencyObject initial)
		{
			DependencyObject current = initial;
			DependencyObject result = initial;

			while (current != null)
			{
				result = current;
				if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
				{
					current = VisualTreeHelper.GetParent(current);
				}
				else
				{
					// If we're in Logical Land then we must walk 
					// up the logical tree until we find a 
					// Visual/Visual3D to get us back to Visual Land.
					current = LogicalTreeHelper.GetParent(current);
				}
			}
			return result;
		}

		private static void Parent_MouseLeave(object sender, MouseEventArgs e)
		{
			var parent = sender as Grid;
			if (parent != null)
			{
				// The window is looked up on every event rather than stored with the Grid. If the
				// Grid's root is no longer a registered window, no entry is found and nothing
				// runs.
				var parentWindow = FindVisualTreeRoot(parent) as Window;
				if (parentWindow != null && WindowToAnimation.ContainsKey(parentWindow))
				{
					Dictionary<Grid, List<ScrollBarAnimation>> Grids = null;
					if (WindowToAnimation.TryGetValue(parentWindow, out Grids))
					{
						List<ScrollBarAnimation> animations = null;
						if (Grids.TryGetValue(parent, out animations))
						{
							foreach (var animation in animations)
							{
								animation.ExitAnimation();
							}
						}
					}
				}
			}
		}

		private static void Parent_MouseEnter(object sender, MouseEventArgs e)
		{
			var parent = sender as Grid;
			if (parent != null)
			{
				var parentWindow = FindVisualTreeRoot(parent) as Window;
				if (parentWindow != null && WindowToAnimation.ContainsKey(parentWindow))
				{
					Dictionary<Grid, List<ScrollBarAnimation>> Grids = null;
					if (WindowToAnimation.TryGetValue(parentWindow, out Grids))
					{
						List<ScrollBarAnimation> animations = null;
						if (Grids.TryGetValue(parent, out animations))
						{
							foreach (var animation in animations)
							{
								animation.EnterAnimation();
							}
						}
					}
				}
			}
		}

	}
}
