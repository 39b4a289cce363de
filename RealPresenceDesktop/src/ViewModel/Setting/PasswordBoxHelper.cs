namespace RealPresenceDesktop.ViewModel.Setting
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// This provides attached property.
    /// </summary>
    public static class PasswordBoxHelper
    {
        #region property

        /// <summary>
        /// password property, would apply to PasswordBox. 
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password",
            typeof(string),
            typeof(PasswordBoxHelper),
            new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        /// <summary>
        /// attach property, would apply to PasswordBox.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordBoxHelper), new PropertyMetadata(false, Attach));

        /// <summary>
        /// IsUpdating property, would apply to PasswordBox.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxHelper));

        /// <summary>
        /// Watermark property, would apply to PasswordBox.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark",
            typeof(string),
            typeof(PasswordBoxHelper),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// PasswordBoxHasText property, would apply to PasswordBox.
        /// </summary>
        public static readonly DependencyProperty PasswordBoxHasTextProperty = DependencyProperty.RegisterAttached(
                "PasswordBoxHasText",
                typeof(bool),
                typeof(PasswordBoxHelper),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordHasTextPropertyChanged));

        #endregion

        #region Get & Set method
        /// <summary>
        /// Get method about Watermark property.
        /// </summary>
        /// <param name="obj">object.</param>
        /// <returns>string.</returns>
        public static string GetWatermark(DependencyObject obj)
        {
            return (string)obj.GetValue(WatermarkProperty);
        }

        /// <summary>
        /// Set method about Watermark property.
        /// </summary>
        /// <param name="obj">object.</param>
        /// <param name="value">value.</param>
        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        /// <summary>
        /// Get method about PasswordBoxHasText property.
        /// </summary>
        /// <param name="obj">object.</param>
        /// <returns>bool.</returns>
        public static bool GetPasswordBoxHasText(DependencyObject obj)
        {
            return (bool)obj.GetValue(PasswordBoxHasTextProperty);
        }

        /// <summary>
        /// Set method about PasswordBoxHasText property.
        /// </summary>
        /// <param name="obj">object.</param>
        /// <param name="value">value.</param>
        public static void SetPasswordBoxHasText(DependencyObject obj, bool value)
        {
            obj.SetValue(PasswordBoxHasTextProperty, value);
        }

        /// <summary>
        /// Set method about Attach property.
        /// </summary>
        /// <param name="dp">object.</param>
        /// <param name="value">value.</param>
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Get method about Attach property.
        /// </summary>
        /// <param name="dp">object.</param>
        /// <returns>bool.</returns>
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        /// <summary>
        /// Get method about Password property.
        /// </summary>
        /// <param name="dp">object.</param>
        /// <returns>string.</returns>
        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        /// <summary>
        /// Set method about Password property.
        /// </summary>
        /// <param name="dp">object.</param>
        /// <param name="value">value.</param>
        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// Get method about isUpdating property.
        /// </summary>
        /// <param name="dp">object.</param>
        /// <returns>bool.</returns>
        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        /// <summary>
        /// Set method about isUpdating property.
        /// </summary>
        /// <param name="dp">object.</param>
        /// <param name="value">value.</param>
        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        #endregion

        #region call back method

        /// <summary>
        /// Handle logic when password property change.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler is removed before writing and re-added after, so setting Password here
            // does not re-enter PasswordChanged; it is re-added even when Attach is false.
            PasswordBox passwordBox = sender as PasswordBox;
            passwordBox.PasswordChanged -= PasswordChanged;

            // When the change came from the user typing, the box already holds this text; writing
            // it again would reset the caret.
            if (!GetIsUpdating(passwordBox))
            {
                // The cast assumes the property is only set on a PasswordBox; any other element
                // throws here.
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        /// <summary>
        /// Handle logic when passwordBoxARGs change.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnPasswordHasTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // Refreshes the flag from the current text, then re-subscribes; removing first keeps
            // the handler from being attached twice.
            OnPasswordBoxHasTextChanged(passwordBox);
            passwordBox.PasswordChanged -= PasswordBoxHasTextPasswordChanged;
            passwordBox.PasswordChanged += PasswordBoxHasTextPasswordChanged;
        }

        /// <summary>
        /// Refresh PasswordBoxHasText when the password changes.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private static void PasswordBoxHasTextPasswordChanged(object sender, RoutedEventArgs e)
        {
            OnPasswordBoxHasTextChanged(sender as PasswordBox);
        }

        /// <summary>
        /// Handle logicd when attach property change.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;

            // Attach on a non-PasswordBox is ignored.
            if (passwordBox == null)
            {
                return;
            }

            // Old and new values are handled separately so switching false to true or back adds or
            // removes exactly one handler.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        /// <summary>
        /// Handle logic when PasswordChanged.
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // IsUpdating brackets the write so OnPasswordPropertyChanged skips copying the value
            // back into the box.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }

        /// <summary>
        /// Handle logic when password box text change.
        /// </summary>
        /// <param name="box">PasswordBox.</param>
        private static void OnPasswordBoxHasTextChanged(PasswordBox box)
        {
            // Null and empty both count as no text.
            SetPasswordBoxHasText(box, !string.IsNullOrEmpty(box.Password));
        }

        #endregion
    }
}
