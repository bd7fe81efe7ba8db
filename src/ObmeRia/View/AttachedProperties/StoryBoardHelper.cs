/*
 * Wraps a storyboard that spins its owner from 0 to 360 degrees every 1.5 seconds around its
 * center, repeating as the given RepeatBehavior says. AnimationHelper owns one per element, calls
 * Begin and Stop, and listens to Completed, which is raised when the rotation animation finishes.
 * The animation path goes through RenderTransform as a RotateTransform, so the owner must already
 * have one for Begin to resolve it.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;

namespace ObmeRia.View.AttachedProperties
{
	class StoryBoardHelper
	{
		private Storyboard storyboard;
		private UIElement StoryBoardOwner;
		private RepeatBehavior _RepeatBehavior;

		public event CompletedHandler Completed;

		public UIElement Owner
		{
			get
			{
				return StoryBoardOwner;
			}
		}

		public RepeatBehavior RepeatBehavior
		{
			get
			{
				return _RepeatBehavior;
			}
			set
			{
				storyboard = getStoryBoard(StoryBoardOwner, value);
			}
		}

		public StoryBoardHelper(UIElement RotateImage, RepeatBehavior RepeatBehavior)
		{
			this.StoryBoardOwner = RotateImage;
			this._RepeatBehavior = RepeatBehavior;
			storyboard = getStoryBoard(RotateImage, RepeatBehavior);
		}

		public void Begin()
		{
			storyboard.Begin();
		}

		public void Stop()
		{
			storyboard.Stop();
		}

		private Storyboard getStoryBoard(UIElement RotateImage, RepeatBehavior aRepeatBehavior)
		{
			// create storyboard for animation
			Storyboard mystoryboard = new Storyboard();

			// rotate
			DoubleAnimation RotateAnimation = new DoubleAnimation()
			{
				From = 0,
				To = 360,
				Duration = new Duration(TimeSpan.FromSeconds(1.5)),
				RepeatBehavior = aRepeatBehavior
			};
			// Hooked on every build, so each rebuilt storyboard still reports completion through
			// this helper.
			RotateAnimation.Completed += RotateAnimation_Completed;

			// Fade
			DoubleAnimation FadeOut = new DoubleAnimation()
			{
				From = 0,
				To = 1,
				Duration = new Duration(TimeSpan.FromSeconds(0.5))
			};

			DoubleAnimation FadeIn = new DoubleAnimation()
			{
				From = 1,
				To = 0,
				Duration = new Duration(TimeSpan.FromSeconds(2)),
				RepeatBehavior = RepeatBehavior.Forever
			};

			Storyboard.SetTarget(RotateAnimation, RotateImage);
			Storyboard.SetTargetProperty(RotateAnimation, new PropertyPath("(UIElement.RenderTransform).(RotateTransform.Angle)"));
			mystoryboard.Children.Add(RotateAnimation);

			Storyboard.SetTarget(FadeOut, RotateImage);
			Storyboard.SetTargetProperty(FadeOut, new PropertyPath(UIElement.OpacityProperty));

			// Relative coordinates, so (0.5, 0.5) puts the pivot at the center of the element's
			// rendered size.
			RotateImage.RenderTransformOrigin = new Point(0.5, 0.5);

			return mystoryboard;
		}

		void RotateAnimation_Completed(object sender, EventArgs e)
		{
			// Raised only when a subscriber is attached.
			CompletedHandler handler = Completed;
			if (handler != null) handler(this, new EventArgs());
		}

		/// <summary>
		/// Passes the helper itself so a handler shared by many elements can reach Owner.
		/// </summary>
		public delegate void CompletedHandler(StoryBoardHelper sender, EventArgs e);
	}
}
