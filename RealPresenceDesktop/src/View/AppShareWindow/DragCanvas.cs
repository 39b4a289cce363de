/*
 * Provides three true/false-to-Visibility converters for XAML bindings, and a canvas that lets
 * marked elements below it be dragged with the mouse. The converters map true/false to
 * Visible/Hidden, Visible/Collapsed, and the reverse, Hidden/Visible. DragCanvas overrides the
 * preview (tunneling) mouse events, so it sees a press, move or release before the element under
 * the cursor does. A press on a marked element or its content records the cursor and the current
 * offset in private fields. Each later move sets the offset from how far the cursor has gone, and
 * a release, or a move without the button, ends the drag.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.Utilities;
using System.Globalization;

namespace RealPresenceDesktop.View.AppShareWindow
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws when value is null or not a bool, so the binding source must be a
            // non-null bool.
            bool boolValue = (bool)value;
            Visibility visibility = Visibility.Visible;
            if (boolValue)
            {
                visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the element's layout space; BooleanToCollapsedConverter below uses
                // Collapsed, which gives the space up.
                visibility = Visibility.Hidden;
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    public class BooleanToCollapsedConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolValue = (bool)value;
            Visibility visibility = Visibility.Visible;
            if (boolValue)
            {
                visibility = Visibility.Visible;
            }
            else
            {
                visibility = Visibility.Collapsed;
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    public class BooleanToVisibilityRevertConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolValue = (bool)value;
            Visibility visibility = Visibility.Visible;
            if (boolValue)
            {
                // Inverted mapping: true hides the element (keeping its space) and false shows it.
                visibility = Visibility.Hidden;
            }
            else
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            return null;
        }
        
        #endregion
    }
}

namespace RealPresenceDesktop.View
{
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Root canvas of the main window. An element anywhere below it that has CanBeDragged set can
    /// be moved with the left mouse button; it is moved through a TranslateTransform, so it keeps
    /// its place in its own panel's layout.
    /// </summary>
    public class DragCanvas : Canvas
    {
        /// <summary>
        /// Defaults to false, so an element can be dragged only after SetCanBeDragged(element,
        /// true), as PPCIPPanel does for its shared-application list.
        /// </summary>
        public static readonly DependencyProperty CanBeDraggedProperty =
            DependencyProperty.RegisterAttached(
            "CanBeDragged",
            typeof(bool),
            typeof(DragCanvas),
            new UIPropertyMetadata(false));

        public static bool GetCanBeDragged(UIElement uiElement)
        {
            return (bool)uiElement.GetValue(CanBeDraggedProperty);
        }

        public static void SetCanBeDragged(UIElement uiElement, bool value)
        {
            uiElement.SetValue(CanBeDraggedProperty, value);
        }

        /// <summary>
        /// True from the press on a draggable element until the button is released.
        /// </summary>
        public bool isDragInProgress = false;

        private UIElement elementBeingDragged = null;
        private TranslateTransform dragTransform = null;
        private Point origCursorLocation;
        private double origX;
        private double origY;

        /// <summary>
        /// The press is not handled, so buttons inside the element still get their clicks.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // OriginalSource is the innermost thing hit, such as a text run inside a button, so
            // the search walks upward from there to the marked element.
            elementBeingDragged = FindDraggableElement(e.OriginalSource as DependencyObject);
            if (elementBeingDragged == null)
            {
                return;
            }

            // An existing TranslateTransform is reused, so a second drag continues from where the
            // first left off. Any other kind of RenderTransform is replaced.
            dragTransform = elementBeingDragged.RenderTransform as TranslateTransform;
            if (dragTransform == null)
            {
                dragTransform = new TranslateTransform();
                elementBeingDragged.RenderTransform = dragTransform;
            }
            // The position is taken relative to the canvas, not the element, because the element
            // moves under the cursor during the drag.
            origCursorLocation = e.GetPosition(this);
            origX = dragTransform.X;
            origY = dragTransform.Y;
            isDragInProgress = true;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            if (!isDragInProgress)
            {
                return;
            }
            // The release may happen where this canvas never gets the button-up event, so the
            // button state is checked on each move and a stale drag is ended here.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                isDragInProgress = false;
                elementBeingDragged = null;
                return;
            }

            Point cursorLocation = e.GetPosition(this);
            // Offset equals start offset plus cursor delta: origX 10, press at x=100, cursor now
            // at x=130 gives X = 10 + 130 - 100 = 40.
            dragTransform.X = origX + cursorLocation.X - origCursorLocation.X;
            dragTransform.Y = origY + cursorLocation.Y - origCursorLocation.Y;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            isDragInProgress = false;
            elementBeingDragged = null;
        }

        /// <summary>
        /// The nearest element at or above the clicked one that can be dragged, looking no higher
        /// than this canvas.
        /// </summary>
        private UIElement FindDraggableElement(DependencyObject current)
        {
            while (current != null && current != this)
            {
                UIElement element = current as UIElement;
                if (element != null && GetCanBeDragged(element))
                {
                    return element;
                }
                // VisualTreeHelper.GetParent takes only visual objects, so content elements such
                // as text runs are walked through their logical parent instead.
                current = (current is Visual) ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
