/*
 * Animates the opacity, size and Canvas position of WPF controls with CALLENIADoubleAnimation
 * timelines, which either start at once on the control or are added to a caller-supplied
 * Storyboard. Each method builds one timeline per animated property. When sb is null it calls
 * BeginAnimation directly; otherwise it only sets the target and property path and appends the
 * timeline to sb.Children, so the caller must begin that storyboard afterwards. When a timeline
 * completes it reads the property's current value, clears the animation and writes the value back
 * as a local value. The ratio and center variants work out a target size or point and then
 * delegate to ScaleToSize, MoveToPosition or MoveAndScaleToSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RealPresenceDesktop.View;

namespace RealPresenceDesktop.Utilities.Animation.Double
{
    /// <summary>
    /// Stateless holder of static helpers. Every public method ends with the same optional
    /// parameters: completedHandler, sb, duration in milliseconds (default 500) and args, which is
    /// copied onto one timeline per call.
    /// </summary>
    public class AnimationUtils
    {
        /// <summary>
        /// Says which point of the element stays fixed on the Canvas while ScaleToSize changes its
        /// width and height.
        /// </summary>
        public enum AnchorPoint { TopLeft, BottomLeft, TopRight, BottomRight, Center };

        /// <summary>
        /// Shows a control that is not Visible by making it Visible and animating Opacity up to 1.0
        /// from whatever opacity it currently has. A control that is already Visible gets no
        /// animation, and the handler runs synchronously with the element as sender.
        /// </summary>
        public static void FadeIn(Control element, EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            var visibility = element.Visibility;
            if (visibility == Visibility.Visible)
            {
                if(completedHandler != null)
                {
                    completedHandler(element, new EventArgs());
                }
                LogManager.Debug("FadeIn -- the element is Visible, no need to fade in.");
                return;
            }
            else
            {
                // Covers both Hidden and Collapsed. The control must be Visible before the
                // animation starts, or the rising opacity would never be seen.
                element.Visibility = Visibility.Visible;
            }

            // No From is set, so the fade starts at the current Opacity. After a FadeOut that is
            // 0, because FadeOut leaves the opacity at 0 when it hides the control.
            CALLENIADoubleAnimation animation = new CALLENIADoubleAnimation();
            animation.To = 1.0;
            // An AccelerationRatio of 1.0 spends the whole duration accelerating, so the fade
            // starts slowly and ends at full speed.
            animation.AccelerationRatio = 1.0;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            
            // Fills a new dictionary key by key, so that adding or removing keys in the caller's
            // dictionary after this call does not change the animation's Args. The values
            // themselves are shared, not cloned.
            if (args != null)
            {
                animation.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animation.Args.Add(key, args[key]);
                }
            }

            // Runs when the timeline completes. On this path the handler receives the event's own
            // sender rather than the element.
            animation.Completed += delegate(object o, EventArgs e3)
            {
                double opacity = element.Opacity;
                // An animation outranks a local value, so setting Opacity alone would be masked.
                // The animated value is read first, the animation is cleared and the value is
                // restored as a plain local value that later code can change.
                element.BeginAnimation(UIElement.OpacityProperty, null);
                element.Opacity = opacity;
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }
            };

            // With a storyboard nothing starts here. The timeline only becomes a child of sb and
            // runs when the caller begins that storyboard.
            if (sb != null)
            {
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
                sb.Children.Add(animation);
            }
            else
            {
                element.BeginAnimation(UIElement.OpacityProperty, animation);
            }
        }

        /// <summary>
        /// Fades a Visible control to opacity 0 and then sets it to Hidden. A control that is
        /// Hidden or Collapsed gets no animation and triggers the handler synchronously.
        /// </summary>
        public static void FadeOut(Control element, EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            var visibility = element.Visibility;
            // Any state other than Visible counts as already faded out, so Collapsed controls are
            // left as they are.
            if (visibility != Visibility.Visible)
            {
                if (completedHandler != null)
                {
                    completedHandler(element, new EventArgs());
                }
                LogManager.Debug("FadeOut -- the element is InVisible, no need to fade out.");
                return;
            }

            CALLENIADoubleAnimation animation = new CALLENIADoubleAnimation();
            // No From is set, so the fade starts from the current opacity. For example, a control
            // at 0.6 fades from 0.6 to 0 over the full duration.
            animation.To = 0.0;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));

            if (args != null)
            {
                animation.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animation.Args.Add(key, args[key]);
                }
            }

            animation.Completed += delegate(object o, EventArgs e3)
            {
                double opacity = element.Opacity;
                element.BeginAnimation(UIElement.OpacityProperty, null);
                element.Opacity = opacity;
                // Hidden, not Collapsed, so the control keeps its layout space. Its opacity stays
                // at 0 until a FadeIn or ChangeOpacity raises it again.
                element.Visibility = Visibility.Hidden;
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }
            };

            if(sb != null)
            {
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
                sb.Children.Add(animation);
            }
            else
            {
                element.BeginAnimation(UIElement.OpacityProperty, animation);
            }
        }

        /// <summary>
        /// Animates Opacity from an explicit start value to a target. It works only on a Visible
        /// control; for any other visibility the handler runs at once and the opacity is left
        /// unchanged.
        /// </summary>
        public static void ChangeOpacity(Control element, double from, double to, EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            LogManager.Debug("change opacity from {0} to {1}", from, to);
            
            var visibility = element.Visibility;
            if (visibility != Visibility.Visible)
            {
                if (completedHandler != null)
                {
                    completedHandler(element, new EventArgs());
                }
                LogManager.Debug("no need to change opacity, return directly after invoke callback.");
                return;
            }

            CALLENIADoubleAnimation animation = new CALLENIADoubleAnimation();
            // With From set, the opacity jumps to from when the timeline starts, whatever the
            // control showed before. For example, from 0.2 to 0.8 on a control at 1.0 first drops
            // to 0.2.
            animation.From = from;
            animation.To = to;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));

            if (args != null)
            {
                animation.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animation.Args.Add(key, args[key]);
                }
            }

            animation.Completed += delegate(object o, EventArgs e3)
            {
                element.BeginAnimation(UIElement.OpacityProperty, null);
                // Writes the requested target directly instead of reading the animated value back,
                // so the final opacity is exactly to after the animation is cleared.
                element.Opacity = to;
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }

                LogManager.Debug("change opacity from {0} to {1} completed", from, to);
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
                sb.Children.Add(animation);
            }
            else
            {
                element.BeginAnimation(UIElement.OpacityProperty, animation);
            }
        }

        /// <summary>
        /// Same as the other overload except that no From is set, so the animation runs from the
        /// current opacity to the target.
        /// </summary>
        public static void ChangeOpacity(Control element, double to, EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            LogManager.Debug("change opacity to {0}", to);      

            var visibility = element.Visibility;
            if (visibility != Visibility.Visible)
            {
                if (completedHandler != null)
                {
                    completedHandler(element, new EventArgs());
                }
                LogManager.Debug("no need to change opacity, return directly after invoke callback.");
                return;
            }

            CALLENIADoubleAnimation animation = new CALLENIADoubleAnimation();
            // For example, a control at 0.3 with to equal to 1.0 climbs 0.7 over the duration, and
            // the completion handler then pins Opacity at exactly 1.0.
            animation.To = to;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            if (args != null)
            {
                animation.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animation.Args.Add(key, args[key]);
                }
            }

            animation.Completed += delegate(object o, EventArgs e3)
            {
                element.BeginAnimation(UIElement.OpacityProperty, null);
                element.Opacity = to;
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }

                LogManager.Debug("change opacity to {0} completed", to);
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
                sb.Children.Add(animation);
            }
            else
            {
                element.BeginAnimation(UIElement.OpacityProperty, animation);
            }
        }


        /// <summary>
        /// Multiplies the control's Width and Height by the ratio and passes the result to
        /// ScaleToSize. For example, 200x100 with a ratio of (1.5, 0.5) becomes 300x50.
        /// </summary>
        public static void ScaleByRatio(Control element, Size scaleRatio, AnchorPoint anchorPoint,
                                EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            // Uses the declared Width and Height, not ActualWidth, so both must have been set
            // explicitly. If they are NaN, the target size is NaN as well.
            Size scaleSize = new Size(element.Width * scaleRatio.Width, element.Height * scaleRatio.Height);
            ScaleToSize(element, scaleSize, anchorPoint, completedHandler, sb, duration, args);
        }

        /// <summary>
        /// Animates Width, Height, Canvas.Left and Canvas.Top together, all with the same duration,
        /// so the chosen anchor point stays where it is. Unlike the fade methods, there is no
        /// visibility check.
        /// </summary>
        public static void ScaleToSize(Control element, Size scaleSize, AnchorPoint anchorPoint,
                                EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            Size toSize = new Size(scaleSize.Width, scaleSize.Height);
            // The starting size and position are captured before any animation is added. Left and
            // Top must be set on the Canvas for the offsets below to be numbers.
            Size fromSize = new Size(element.Width, element.Height);

            Point toPosition = new Point();
            Point curPosition = new Point(Canvas.GetLeft(element), Canvas.GetTop(element));

            CALLENIADoubleAnimation animationWidth = new CALLENIADoubleAnimation();
            animationWidth.To = toSize.Width;
            animationWidth.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            // Clears the width animation and keeps the final width as a local value. The caller's
            // handler is not attached here.
            animationWidth.Completed += delegate(object o, EventArgs e3)
            {
                double width = element.Width;
                element.BeginAnimation(Control.WidthProperty, null);
                element.Width = width;
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationWidth, element);
                Storyboard.SetTargetProperty(animationWidth, new PropertyPath(Control.WidthProperty));
                sb.Children.Add(animationWidth);
            }
            else
            {
                element.BeginAnimation(Control.WidthProperty, animationWidth);
            }

            CALLENIADoubleAnimation animationHeight = new CALLENIADoubleAnimation();
            animationHeight.To = toSize.Height;
            animationHeight.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            animationHeight.Completed += delegate(object o, EventArgs e3)
            {
                double height = element.Height;
                element.BeginAnimation(Control.HeightProperty, null);
                element.Height = height;
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationHeight, element);
                Storyboard.SetTargetProperty(animationHeight, new PropertyPath(Control.HeightProperty));
                sb.Children.Add(animationHeight);
            }
            else
            {
                element.BeginAnimation(Control.HeightProperty, animationHeight);
            }
            
            // The position offsets are the size change, or half of it for Center. Shrinking gives
            // a negative change, which moves the control right or down instead.
            if (anchorPoint == AnchorPoint.Center)
            {
                // Worked example: Left 100, Top 50, size 200x100 scaled to 300x150. X becomes 100
                // - 100/2 = 50 and Y becomes 50 - 50/2 = 25, so the center stays at (200, 100).
                toPosition.X = curPosition.X - (toSize.Width - fromSize.Width) / 2.0;
                toPosition.Y = curPosition.Y - (toSize.Height - fromSize.Height) / 2.0;
            }
            else if (anchorPoint == AnchorPoint.TopLeft)
            {
                toPosition = curPosition;
            }
            else if (anchorPoint == AnchorPoint.TopRight)
            {
                // TopRight keeps the right edge fixed. With Left 100, a width going from 200 to
                // 300 gives X = 0, so the right edge stays at 300.
                toPosition.X = curPosition.X - (toSize.Width - fromSize.Width);
                toPosition.Y = curPosition.Y;
            }
            else if (anchorPoint == AnchorPoint.BottomLeft)
            {
                toPosition.X = curPosition.X;
                // BottomLeft keeps the bottom edge fixed. With Top 50, a height going from 100 to
                // 150 gives Y = 0, so the bottom stays at 150.
                toPosition.Y = curPosition.Y - (toSize.Height - fromSize.Height);
            }
            else if (anchorPoint == AnchorPoint.BottomRight)
            {
                toPosition.X = curPosition.X - (toSize.Width - fromSize.Width);
                toPosition.Y = curPosition.Y - (toSize.Height - fromSize.Height);
            }

            // For TopLeft this target equals the current Left, so the timeline runs but the value
            // does not change.
            CALLENIADoubleAnimation animationLeft = new CALLENIADoubleAnimation();
            animationLeft.To = toPosition.X;
            animationLeft.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            animationLeft.Completed += delegate(object o, EventArgs e3)
            {
                double left = Canvas.GetLeft(element);
                element.BeginAnimation(Canvas.LeftProperty, null);
                Canvas.SetLeft(element, left);
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationLeft, element);
                Storyboard.SetTargetProperty(animationLeft, new PropertyPath(Canvas.LeftProperty));
                sb.Children.Add(animationLeft);
            }
            else
            {
                element.BeginAnimation(Canvas.LeftProperty, animationLeft);
            }

            CALLENIADoubleAnimation animationTop = new CALLENIADoubleAnimation();
            animationTop.To = toPosition.Y;
            animationTop.Duration = new Duration(TimeSpan.FromMilliseconds(duration));

            // Only the Top timeline carries args and the caller's handler. The Width, Height and
            // Left timelines finish silently.
            if (args != null)
            {
                animationTop.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animationTop.Args.Add(key, args[key]);
                }
            }

            // Restores the final Top as a local value and then notifies the caller once for the
            // whole scale operation.
            animationTop.Completed += delegate(object o, EventArgs e3)
            {
                double top = Canvas.GetTop(element);
                element.BeginAnimation(Canvas.TopProperty, null);
                Canvas.SetTop(element, top);
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationTop, element);
                Storyboard.SetTargetProperty(animationTop, new PropertyPath(Canvas.TopProperty));
                sb.Children.Add(animationTop);
            }
            else
            {
                element.BeginAnimation(Canvas.TopProperty, animationTop);
            }

            return;
        }

        /// <summary>
        /// Moves a control on its Canvas by animating Canvas.Left and Canvas.Top. The caller's args
        /// and handler are attached to the Top timeline only.
        /// </summary>
        public static void MoveToPosition(Control element, Point to,
                                EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            CALLENIADoubleAnimation animationLeft = new CALLENIADoubleAnimation();
            animationLeft.To = to.X;
            animationLeft.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            animationLeft.Completed += delegate(object o, EventArgs e3)
            {
                double left = Canvas.GetLeft(element);
                element.BeginAnimation(Canvas.LeftProperty, null);
                Canvas.SetLeft(element, left);
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationLeft, element);
                Storyboard.SetTargetProperty(animationLeft, new PropertyPath(Canvas.LeftProperty));
                sb.Children.Add(animationLeft);
            }
            else
            {
                element.BeginAnimation(Canvas.LeftProperty, animationLeft);
            }

            CALLENIADoubleAnimation animationTop = new CALLENIADoubleAnimation();
            // Top gets an explicit From taken from the current Canvas.Top when this call is made.
            // Left has no From and starts from whatever value the property shows when its timeline
            // begins.
            animationTop.From = Canvas.GetTop(element);
            animationTop.To = to.Y;
            animationTop.Duration = new Duration(TimeSpan.FromMilliseconds(duration));

            if (args != null)
            {
                animationTop.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animationTop.Args.Add(key, args[key]);
                }
            }

            // Keeps the final Top as a local value, so later Canvas.SetTop calls take effect, and
            // then calls the caller's handler.
            animationTop.Completed += delegate(object o, EventArgs e3)
            {
                double top = Canvas.GetTop(element);
                element.BeginAnimation(Canvas.TopProperty, null);
                Canvas.SetTop(element, top);
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }
            };
            if (sb != null)
            {
                Storyboard.SetTarget(animationTop, element);
                Storyboard.SetTargetProperty(animationTop, new PropertyPath(Canvas.TopProperty));
                sb.Children.Add(animationTop);
            }
            else
            {
                element.BeginAnimation(Canvas.TopProperty, animationTop);
            }
        }

        /// <summary>
        /// Centers the control in the main window's rootCanvas by computing the top-left point and
        /// delegating to MoveToPosition.
        /// </summary>
        public static void MoveToCenter(Control element,
                                EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            WPFWindow window = ViewUtils.WPFWindow();
            // Uses the rendered sizes. For example, a canvas of 1280x720 with a control of 400x300
            // gives (440, 210). A control larger than the canvas gets negative coordinates.
            Point to = new Point((window.rootCanvas.ActualWidth - element.ActualWidth) / 2.0, (window.rootCanvas.ActualHeight - element.ActualHeight) / 2.0);
            MoveToPosition(element, to, completedHandler, sb, duration, args);
        }


        /// <summary>
        /// Animates the control to an absolute Canvas position and an absolute size together.
        /// Unlike ScaleToSize, no anchor offset is applied, so to is the final top-left corner.
        /// </summary>
        public static void MoveAndScaleToSize(Control element, Point to, Size scaleSize, 
                                EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            Point toPosition = new Point(to.X, to.Y);

            Size toSize = new Size(scaleSize.Width, scaleSize.Height);
            
            CALLENIADoubleAnimation animationWidth = new CALLENIADoubleAnimation();
            animationWidth.To = toSize.Width;
            animationWidth.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            // Restores the final width as a local value once its timeline completes. No caller
            // callback runs from here.
            animationWidth.Completed += delegate(object o, EventArgs e3)
            {
                double width = element.Width;
                element.BeginAnimation(Control.WidthProperty, null);
                element.Width = width;
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationWidth, element);
                Storyboard.SetTargetProperty(animationWidth, new PropertyPath(Control.WidthProperty));
                sb.Children.Add(animationWidth);
            }
            else
            {
                element.BeginAnimation(Control.WidthProperty, animationWidth);
            }

            CALLENIADoubleAnimation animationHeight = new CALLENIADoubleAnimation();
            animationHeight.To = toSize.Height;
            animationHeight.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            animationHeight.Completed += delegate(object o, EventArgs e3)
            {
                double height = element.Height;
                element.BeginAnimation(Control.HeightProperty, null);
                element.Height = height;
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationHeight, element);
                Storyboard.SetTargetProperty(animationHeight, new PropertyPath(Control.HeightProperty));
                sb.Children.Add(animationHeight);
            }
            else
            {
                element.BeginAnimation(Control.HeightProperty, animationHeight);
            }

            CALLENIADoubleAnimation animationLeft = new CALLENIADoubleAnimation();
            animationLeft.To = toPosition.X;
            animationLeft.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            animationLeft.Completed += delegate(object o, EventArgs e3)
            {
                double left = Canvas.GetLeft(element);
                element.BeginAnimation(Canvas.LeftProperty, null);
                Canvas.SetLeft(element, left);
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationLeft, element);
                Storyboard.SetTargetProperty(animationLeft, new PropertyPath(Canvas.LeftProperty));
                sb.Children.Add(animationLeft);
            }
            else
            {
                element.BeginAnimation(Canvas.LeftProperty, animationLeft);
            }

            CALLENIADoubleAnimation animationTop = new CALLENIADoubleAnimation();
            animationTop.To = toPosition.Y;
            animationTop.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            // As in the other methods, the caller's args are copied onto the Top timeline only.
            if (args != null)
            {
                animationTop.Args = new Dictionary<string, object>();
                foreach (string key in args.Keys)
                {
                    animationTop.Args.Add(key, args[key]);
                }
            }
            // Notifies the caller from the Top timeline. All four timelines share one duration.
            animationTop.Completed += delegate(object o, EventArgs e3)
            {
                double top = Canvas.GetTop(element);
                element.BeginAnimation(Canvas.TopProperty, null);
                Canvas.SetTop(element, top);
                if (completedHandler != null)
                {
                    completedHandler(o, e3);
                }
            };

            if (sb != null)
            {
                Storyboard.SetTarget(animationTop, element);
                Storyboard.SetTargetProperty(animationTop, new PropertyPath(Canvas.TopProperty));
                sb.Children.Add(animationTop);
            }
            else
            {
                element.BeginAnimation(Canvas.TopProperty, animationTop);
            }
        }

        /// <summary>
        /// Scales the declared Width and Height by the ratio and moves the control to the point to,
        /// via MoveAndScaleToSize. The point is the new top-left corner, not an anchor.
        /// </summary>
        public static void MoveAndScaleByRatio(Control element, Point to, Size scaleRatio,
                                EventHandler completedHandler = null, Storyboard sb = null, double duration = 500, Dictionary<string, object> args = null)
        {
            Size fromSize = new Size(element.Width, element.Height);
            // For example, 200x100 with a ratio of (2, 2) gives 400x200. A Width or Height that is
            // NaN makes the matching target NaN.
            Size toSize = new Size(fromSize.Width * scaleRatio.Width, fromSize.Height * scaleRatio.Height);
            MoveAndScaleToSize(element, to, toSize, completedHandler, sb, duration, args);
        }
    }
}
