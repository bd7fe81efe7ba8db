/*
 * Attached properties that start and stop a spinning storyboard on any UIElement they are set on;
 * other objects are ignored. A static dictionary maps each element to its StoryBoardHelper. The
 * helper is created the first time IsAnimationActive turns true or AnimationRepeatBehavior
 * changes. When the helper raises Completed, IsAnimationActive is written back to false on the
 * owner, so a finished finite repeat leaves the same state as a manual stop. Setting
 * AllowAnimation to false removes the element from the dictionary and unhooks that handler.
 * Setting it to true does nothing by itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace ObmeRia.View.AttachedProperties
{
	public class AnimationHelper
	{
		/// <summary>
		/// Shared by all elements, and holds each element as a key until AllowAnimation is set to
		/// false on it.
		/// </summary>
		private static Dictionary<UIElement, StoryBoardHelper> UIelementsToAnimate = new Dictionary<UIElement, StoryBoardHelper>();

		public static readonly DependencyProperty AllowAnimation = DependencyProperty.RegisterAttached("AllowAnimation", typeof(bool), typeof(AnimationHelper), new UIPropertyMetadata(false, OnAllowAnimationChanged));

		public static bool GetAllowAnimation(DependencyObject obj)
		{
			return (bool)obj.GetValue(AllowAnimation);
		}

		public static void SetAllowAnimation(DependencyObject obj, bool value)
		{
			obj.SetValue(AllowAnimation, value);
		}

		private static void OnAllowAnimationChanged(object d, DependencyPropertyChangedEventArgs e)
		{
			var UIelement = d as UIElement;

			if (UIelement == null)
				return;

			// Only the change to false does anything here, and only for an element already
			// registered.
			if ((bool)e.NewValue == false && UIelementsToAnimate.ContainsKey(UIelement))
			{
				StoryBoardHelper stb = null;
				UIelementsToAnimate.TryGetValue(UIelement, out stb);
				stb.Completed -= new StoryBoardHelper.CompletedHandler(Stb_Completed);
				UIelementsToAnimate.Remove(UIelement);
			}
		}

		public static readonly DependencyProperty IsAnimationActive = DependencyProperty.RegisterAttached("IsAnimationActive", typeof(bool), typeof(AnimationHelper), new UIPropertyMetadata(false, OnIsAnimationActiveChanged));

		public static bool GetIsAnimationActive(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsAnimationActive);
		}

		public static void SetIsAnimationActive(DependencyObject obj, bool value)
		{
			obj.SetValue(IsAnimationActive, value);
		}

		private static void OnIsAnimationActiveChanged(object d, DependencyPropertyChangedEventArgs e)
		{
			bool value = (bool)e.NewValue;

			var UIelement = d as UIElement;

			if (UIelement == null)
				return;

			StoryBoardHelper stb = null;
			UIelementsToAnimate.TryGetValue(UIelement, out stb);

			// True begins the storyboard, building and registering it on first use with the
			// element's current AnimationRepeatBehavior. False only stops an existing storyboard
			// and leaves it registered, so the next start reuses it.
			if (value == true)
			{
				if (stb == null)
				{
					stb = getStoryBoard(UIelement);
					UIelementsToAnimate.Add(UIelement, stb);
					stb.Completed += new StoryBoardHelper.CompletedHandler(Stb_Completed);
					stb.Begin();
				}
				else
				{
					stb.Begin();
				}
			}
			else
			{
				if (stb != null)
				{
					stb.Stop();
				}
			}
		}

		/// <summary>
		/// Defaults to Forever. The callback fires only on a change of value, and then builds and
		/// registers the helper without starting it.
		/// </summary>
		public static readonly DependencyProperty AnimationRepeatBehavior = DependencyProperty.RegisterAttached("AnimationRepeatBehavior", typeof(RepeatBehavior), typeof(AnimationHelper), new UIPropertyMetadata(RepeatBehavior.Forever, OnAnimationRepeatBehaviorChanged));

		private static void OnAnimationRepeatBehaviorChanged(object d, DependencyPropertyChangedEventArgs e)
		{
			var UIelement = d as UIElement;
			var repeatBehavior = (RepeatBehavior)e.NewValue;

			if (UIelement == null)
				return;

			StoryBoardHelper stb = null;
			UIelementsToAnimate.TryGetValue(UIelement, out stb);

			{
				if (stb == null)
				{
					stb = getStoryBoard(UIelement);
					UIelementsToAnimate.Add(UIelement, stb);
					UIelementsToAnimate.TryGetValue(UIelement, out stb);
					stb.Completed += new StoryBoardHelper.CompletedHandler(Stb_Completed);
				}
				// The helper builds a new storyboard from this value, which its later Begin and
				// Stop calls use.
				stb.RepeatBehavior = repeatBehavior;
			}
		}

		public static RepeatBehavior GetAnimationRepeatBehavior(DependencyObject obj)
		{
			return (RepeatBehavior)obj.GetValue(AnimationRepeatBehavior);
		}

		public static void SetAnimationRepeatBehavior(DependencyObject obj, RepeatBehavior value)
		{
			obj.SetValue(AnimationRepeatBehavior, value);
		}

		/// <summary>
		/// Raised when the rotation has run out its repeats, which with Forever never happens.
		/// Writing false goes through OnIsAnimationActiveChanged, which calls Stop.
		/// </summary>
		private static void Stb_Completed(StoryBoardHelper sender, EventArgs e)
		{
			sender.Owner.SetValue(IsAnimationActive, false);
		}

		private static StoryBoardHelper getStoryBoard(UIElement RotateImage)
		{
			return new StoryBoardHelper(RotateImage, GetAnimationRepeatBehavior(RotateImage));
		}
	}
}
