/*
 * Code-behind for a contacts panel that shows frequent contacts, local contacts and LDAP search
 * results, all bound to an LDAPViewModel it creates as its own DataContext. Typing in the search
 * box filters local contacts live. Pressing Enter either starts a directory query or writes a bind
 * error message into the box. Scrolling the results, or hovering the letter index, shows a letter
 * label; a 100 ms timer hides it once the mouse is off the index and two seconds pass without
 * scrolling. Clicking a letter scrolls the results to that group, and a 300 ms timer scrolls
 * trimmed names under the mouse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;
using System.Windows.Threading;
using System.ComponentModel;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Model;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.View {
    /// <summary>
    /// LDAPView.xaml 的交互逻辑
    /// </summary>
    public partial class LDAPView : UserControl {
        /// <summary>
        /// Raised by onDetailButtonClicked with this view, not the clicked element, as sender,
        /// carrying the ContactInfo behind the clicked row of any of the three lists.
        /// </summary>
        public event EventHandler<ContactsDetailInfoArgs> DetailButtonClicked;

        private bool isAnimating = false;
        /// <summary>
        /// Only ever cleared, by executePendingAnimations when IsAnimating turns false; nothing in
        /// this class enqueues into it.
        /// </summary>
        private Queue<Action> pendingAnimations = new Queue<Action>();

        /// <summary>
        /// Time of the last scroll that moved the results by more than 10 pixels;
        /// isContinuousScroll compares against it to keep the letter label up for two seconds.
        /// </summary>
        private DateTime preSvScrollTime = DateTime.Now;
        /// <summary>
        /// Offset recorded at the last counted scroll; it is updated only when the change exceeds
        /// 10, so small moves add up until they cross the threshold.
        /// </summary>
        private double preSvVerticalOffset = 0;
        private DispatcherTimer indexListBoxDispatcher;
        private DispatcherTimer autoScrollTextTimer = null;
        /// <summary>
        /// The overlay TextBlock currently being marquee-scrolled, or null when the mouse is not
        /// over a trimmed name.
        /// </summary>
        private TextBlock autoScrollTargetTextBlock;
        /// <summary>
        /// Full text restored into the overlay each time the marquee has removed every character.
        /// </summary>
        private string autoScrollOriginalText;

        public LDAPView() {
            InitializeComponent();
            // DoDataBinding must run first: registerEvents reads DataContext as LDAPViewModel and
            // subscribes to it, so swapping the two calls would leave vm null there.
            DoDataBinding();
            registerEvents();

            // Polls every 100 ms whether the letter label can be hidden; it is started by
            // scrolling or index hover and stops itself in indexListBoxDispatcher_Tick.
            indexListBoxDispatcher = new DispatcherTimer();
            indexListBoxDispatcher.Interval = TimeSpan.FromMilliseconds(100);
            indexListBoxDispatcher.Tick += indexListBoxDispatcher_Tick;

            // Each 300 ms tick drops one leading character from the hovered name's overlay, giving
            // a scrolling marquee.
            autoScrollTextTimer = new DispatcherTimer();
            autoScrollTextTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            autoScrollTextTimer.Tick += autoScrollTextTimer_Tick;
        }

        private void DoDataBinding() {
            LogManager.Debug("LDAPView::DoDataBinding enter");

            LDAPViewModel vm = new LDAPViewModel();

            this.DataContext = vm;

            // Both local lists are loaded up front so the panel has content before any search is
            // typed.
            vm.QueryLocalContacts();
            vm.QueryLocalFrequentContacts();

            LogManager.Debug("LDAPView::DoDataBinding exit");
        }

        private void registerEvents() {
            this.Loaded += LDAPView_Loaded;

            LDAPViewModel vm = this.DataContext as LDAPViewModel;
            vm.PropertyChanged += vm_PropertyChanged;
            vm.QueryFinished += vm_QueryFinished;
            // The same handler instance stays subscribed to the shared LDAPManager for the life of
            // the manager.
            ModuleContext.Instance.LDAPManager.LDAPBindStatusChanged += new EventHandler<Model.LDAP.LDAPBindStatusChangeEventArgs>(OnLDAPBindStatusChange);
            searchContactsListBox.MouseLeftButtonUp += searchContactsListBox_MouseLeftButtonUp;
            indexListBox.IndexButtonClicked += indexListBox_IndexButtonClicked;
            indexListBox.IndexButtonMouseOver += indexListBox_IndexButtonMouseOver;

            ModuleContext.Instance.LDAPManager.LdapUserChanged += OnLdapUserChanged;
        }

        private void LDAPView_Loaded(object sender, RoutedEventArgs e) {
            // Runs on every Loaded so the search box regains keyboard focus whenever the panel is
            // shown again.
            this.ResetLdapPanel();
        }

        private delegate void SetMarginDelegate();
        private void OnLdapUserChanged(object sender, System.EventArgs e) {
            LDAPViewModel vm = this.DataContext as LDAPViewModel;
            // Setting this false raises PropertyChanged, which vm_PropertyChanged turns into
            // hiding the progress bar.
            vm.IsLdapQuerying = false;
            // Clearing the text fires searchTextBox_TextChanged, which resets the local filter,
            // expands frequent contacts and hides the prompt.
            this.searchTextBox.Text = string.Empty;
            this.localContactsScrollViewer.Visibility = Visibility.Visible;
        }

        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "IsLdapQuerying":
                    LDAPViewModel vm = this.DataContext as LDAPViewModel;
                    // Only the false transition is handled here; the progress bar is made visible
                    // directly in searchTextBox_KeyDown when a query starts.
                    if (vm.IsLdapQuerying == false) {
                        ldapQueryProgressBar.Visibility = Visibility.Hidden;
                    }
                    break;
            }
        }

        private void vm_QueryFinished(object sender, EventArgs e) {
            // Returns focus to the search box after a query so the user can type a new search
            // without clicking.
            this.searchTextBox.Focus();
        }

        public void OnLDAPBindStatusChange(object sender, Model.LDAP.LDAPBindStatusChangeEventArgs e) {
            // Reacts only to bind results that come from registration, and only while the box
            // holds a search and the CMA server connection is Connected; other bind changes leave
            // the box untouched.
            if(e.TriggerByRegister && !string.IsNullOrEmpty(searchTextBox.Text.Trim()) && ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == Model.ServerConnectionManage.ServerConnectionStatus.Connected) {
                if(e.ErrorCode == DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS) {

                }
                else {
                    // The error text replaces the search text; any code other than the three
                    // listed falls back to the not-bound message.
                    switch(e.ErrorCode) {
                        case DirectoryServiceErrorCode.AUTHENTICATE_ERROR :
                            searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_AUTHENTICATEERROR");
                            break;
                        case DirectoryServiceErrorCode.REGISTER_ERROR:
                            searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_REGISTERERROR");
                            break;
                        case DirectoryServiceErrorCode.CONNECTION_ERROR:
                            searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_CONNECTIONERROR");
                            break;
                        default:
                            searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_NOTBINDTOSERVER");
                            break;
                    }
                    // Selecting the message means the next keystroke overwrites it instead of
                    // appending to it.
                    searchTextBox.SelectAll();
                    LDAPViewModel vm = this.DataContext as LDAPViewModel;
                    // Ends the querying state so the progress bar is hidden through
                    // vm_PropertyChanged.
                    vm.IsLdapQuerying = false;
                }
            }
        }

        private void searchContactsListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            LogManager.Debug("LDAPView::MouseLeftButtonUp enter");
            // A click in the results ends index browsing, hiding the letter label at once instead
            // of waiting for the timer.
            this.stopIndexListBoxDispatcherTime();
            LogManager.Debug("LDAPView::MouseLeftButtonUp exit");
        }

        public void ResetLdapPanel() {
            if (!searchTextBox.Focusable) {
                searchTextBox.Focusable = true;
            }
            // Focus is requested only when the control is enabled and visible, since it cannot
            // take keyboard focus otherwise.
            if(IsEnabled&&IsVisible)
                searchTextBox.Focus();
        }

        private void DisplayGrid_MouseEnter(object sender, MouseEventArgs e) {
            Grid gd = sender as Grid;
            // Relies on the hovered Grid holding the name TextBlock as child 0 and an overlay copy
            // as child 1.
            TextBlock scrollCopyTextBlock = VisualTreeHelper.GetChild(gd, 1) as TextBlock;
            TextBlock nameTextBlock = VisualTreeHelper.GetChild(gd, 0) as TextBlock;
            // The marquee runs only for names that do not fit; the full name moves into the
            // overlay and the original is hidden while it scrolls.
            if(nameTextBlock.IsTextTrimmed()) {
                scrollCopyTextBlock.Foreground = nameTextBlock.Foreground;
                scrollCopyTextBlock.Text = nameTextBlock.Text;
                autoScrollOriginalText = nameTextBlock.Text;
                nameTextBlock.Visibility = Visibility.Hidden;
                autoScrollTargetTextBlock = scrollCopyTextBlock;
                autoScrollTextTimer.Start();
            }
        }

        private void DisplayGrid_MouseLeave(object sender, MouseEventArgs e) {
            Grid gd = sender as Grid;
            TextBlock scrollCopyTextBlock = VisualTreeHelper.GetChild(gd, 1) as TextBlock;
            TextBlock nameTextBlock = VisualTreeHelper.GetChild(gd, 0) as TextBlock;
            // Undoes the MouseEnter swap only under the same trimmed test, restoring the name and
            // stopping the timer.
            if(nameTextBlock.IsTextTrimmed()) {
                scrollCopyTextBlock.Text = string.Empty;
                nameTextBlock.Visibility = Visibility.Visible;
                autoScrollTargetTextBlock = null;
                autoScrollOriginalText = string.Empty;
                autoScrollTextTimer.Stop();
            }
        }

        private void autoScrollTextTimer_Tick(object sender, EventArgs e) {
            if(autoScrollTargetTextBlock != null) {
                if(!string.IsNullOrEmpty(autoScrollTargetTextBlock.Text)) {
                    // Drops one leading character per tick; for example "Jonathan" becomes
                    // "onathan", then "nathan", until it is empty.
                    autoScrollTargetTextBlock.Text = autoScrollTargetTextBlock.Text.Substring(1, autoScrollTargetTextBlock.Text.Length - 1);
                }
                else if(!string.IsNullOrEmpty(autoScrollOriginalText)) {
                    // When the overlay is empty the full text is put back, so the marquee loops
                    // until MouseLeave stops the timer.
                    autoScrollTargetTextBlock.Text = autoScrollOriginalText;
                }
            }
        }

        private void indexListBox_IndexButtonClicked(object sender, RoutedEventArgs e) {
            LogManager.Debug("LDAPView::indexListBox_IndexButtonClicked enter");

            // Nothing is done for an empty result list, which also keeps the Items[0] lookup below
            // in range.
            if(searchContactsListBox.Items.Count > 0) {
                Button senderButton = sender as Button;
                // The clicked letter is normalized to upper case so it compares with the
                // upper-cased first letters of the names.
                string indexContent = senderButton.Content.ToString().Trim().ToUpper();

                string tmpIndex = string.Empty;
                int tmpIndexContactCount = 0;
                int passedGroupCount = 0;
                ContactInfo targetContact = null;
                var items = searchContactsListBox.Items;
                // tmpIndex holds the letter group being walked. tmpIndexContactCount counts every
                // contact passed before the stop point. passedGroupCount counts only the letter groups
                // passed, and each group adds one header height below.
                foreach(ContactInfo contact in items) {
                    // Before any group has been passed, the first letter is compared straight
                    // against the target; the walk stops at the first letter equal to or after the
                    // target, so it relies on the items being sorted by name.
                    if(string.IsNullOrEmpty(tmpIndex)) {
                        int compareResult = string.Compare(contact.LDAPUserName.Trim().Substring(0, 1).ToUpper(), indexContent);
                        if(compareResult == 0) {
                            targetContact = contact;
                            break;
                        }
                        else if(compareResult < 0) {
                            tmpIndex = contact.LDAPUserName.Trim().Substring(0, 1).ToUpper();
                            tmpIndexContactCount++;
                            passedGroupCount++;
                        }
                        else {
                            break;
                        }
                    }
                    else {
                        // Inside a group, rows with the same first letter are only counted; a new
                        // first letter is tested against the target like the first row.
                        int compareResult = string.Compare(contact.LDAPUserName.Trim().Substring(0, 1).ToUpper(), tmpIndex);
                        if(compareResult != 0) {
                            compareResult = string.Compare(contact.LDAPUserName.Trim().Substring(0, 1).ToUpper(), indexContent);
                            if(compareResult == 0) {
                                targetContact = contact;
                                break;
                            }
                            else if(compareResult < 0) {
                                tmpIndex = contact.LDAPUserName.Trim().Substring(0, 1).ToUpper();
                                tmpIndexContactCount++;
                                passedGroupCount++;
                            }
                            else {
                                break;
                            }
                        }
                        else {
                            tmpIndexContactCount++;
                        }
                    }
                }

                // If no name starts with the letter, the row at the stop point is used. Example:
                // Adam, Amy, Bob, Dan with "C" gives count 3 and 2 groups, so Dan at index 3 is
                // used; with "E" the count reaches 4, equal to Items.Count, so the last row, Dan,
                // is used.
                if(targetContact == null) {
                    targetContact = items[tmpIndexContactCount >= items.Count ? tmpIndexContactCount - 1 : tmpIndexContactCount] as ContactInfo;
                }

                searchContactsListBox.SelectedItem = targetContact;
                // SelectedIndex of the item just selected is the row position used in the offset
                // formula.
                int targetIndex = searchContactsListBox.SelectedIndex;

                // Reaches the ScrollViewer as the first child of the template's first child, which
                // depends on the list box's control template.
                ScrollViewer sv = (ScrollViewer)VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(searchContactsListBox, 0), 0);
                ListBoxItem firstlib = searchContactsListBox.ItemContainerGenerator.ContainerFromItem(searchContactsListBox.Items[0]) as ListBoxItem;
                double itemHeight = firstlib.ActualHeight;
                // Every row is taken as tall as the first realized row, plus 30 for each group
                // header passed. In the "C" example with 50-pixel rows this gives 50 * 3 + 2 * 30
                // = 210.
                double targetOffset = itemHeight * targetIndex + passedGroupCount * 30;
                if(targetOffset != sv.VerticalOffset)
                    sv.ScrollToVerticalOffset(targetOffset);
            }

            LogManager.Debug("LDAPView::indexListBox_IndexButtonClicked exit");
        }
        private void indexListBox_IndexButtonMouseOver(object sender, RoutedEventArgs e) {
            indexContentLabel.Visibility = Visibility.Visible;
            // The letter is read from the hovered button's template, two levels down, rather than
            // from the Button's Content.
            ContentPresenter contentPresenter = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(sender as DependencyObject, 0), 0) as ContentPresenter;

            string indexContent = contentPresenter.Content.ToString().ToUpper().Trim();
            indexContentLabel.Content = indexContent;

            // The timer keeps the label visible while the mouse stays over the index and hides it
            // soon after the mouse leaves.
            startIndexListBoxDispatcherTime();
        }

        private void freq_detail_Click(object sender, RoutedEventArgs e) {
            LogManager.Debug("LDAPView::freq_detail_Click enter");
            this.detail_Click(sender as Button, this.localFreqContactsListBox);
            LogManager.Debug("LDAPView::freq_detail_Click exit");
        }

        private void local_detail_Click(object sender, RoutedEventArgs e) {
            LogManager.Debug("LDAPView::local_detail_Click enter");
            this.detail_Click(sender as Button, this.localContactsListBox);
            LogManager.Debug("LDAPView::local_detail_Click exit");
        }

        private void search_detail_Click(object sender, RoutedEventArgs e) {
            LogManager.Debug("LDAPView::search_detail_Click enter");
            this.detail_Click(sender as Button, this.searchContactsListBox);
            LogManager.Debug("LDAPView::search_detail_Click exit");
        }


        private void detail_Click(FrameworkElement fe, ListBox listBox) {
            LogManager.Debug("LDAPView::DetailButtonClick enter");

            // The clicked element inherits its row's data item as DataContext, which is what
            // ContainerFromItem looks up in the given list.
            object dataContext = fe.DataContext;

            ListBoxItem item = listBox.ItemContainerGenerator.ContainerFromItem(dataContext) as ListBoxItem;

            // The contact is read back from the container's DataContext, the same object passed to
            // ContainerFromItem.
            ContactInfo contact = item.DataContext as ContactInfo;

            onDetailButtonClicked(fe, new ContactsDetailInfoArgs(contact));

            LogManager.Debug("LDAPView::DetailButtonClick exit");
        }

        protected virtual void onDetailButtonClicked(object sender, ContactsDetailInfoArgs e) {
            if(DetailButtonClicked != null) {
                // Raised with this view as sender, so subscribers see the view and not the clicked
                // element.
                DetailButtonClicked(this, e);
            }
        }

        private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            TextBox textbox = sender as TextBox;
            var vm = this.DataContext as LDAPViewModel;

            // A blank or whitespace-only search restores the idle state: the local lists are shown
            // unfiltered, querying ends, frequent contacts expand and the prompt is hidden.
            if(String.IsNullOrEmpty(textbox.Text.Trim())) {
                localContactsScrollViewer.Visibility = Visibility.Visible;
                vm.FilterLocalContacts(String.Empty);
                vm.IsLdapQuerying = false;
                vm.IsFrequentNeedExpand = true;
                vm.PromptionVisibility = System.Windows.Visibility.Hidden;
            }
            else if(localContactsScrollViewer.Visibility == System.Windows.Visibility.Visible) {
                vm.FilterLocalContacts(textbox.Text);
                vm.IsFrequentNeedExpand = false;
            }

            // HasSearchingText follows the trimmed text, so text made only of spaces counts as no
            // search.
            if(String.IsNullOrEmpty(textbox.Text.Trim())) {
                vm.HasSearchingText = false;
            }
            else {
                vm.HasSearchingText = true;
            }

            LogManager.Debug("Text changed to : {0}", textbox.Text);
        }

        private void clearSearchingTextBtn_Click(object sender, RoutedEventArgs e) {
            searchTextBox.Text = String.Empty;
        }

        private void searchTextBox_KeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Return) {
                LogManager.Debug("LDAPView::Enter key pressed, begin to query LDAP enter.");

                var vm = this.DataContext as LDAPViewModel;
                // Previous search results are dropped before the empty check, so Enter on an empty
                // box still clears them.
                vm.Contacts = null;
                TextBox textbox = sender as TextBox;
                if(textbox.Text.Equals(""))
                    return;
                // When no bind exists, no query is sent; the box instead shows the message for the
                // manager's last bind result code.
                if(!vm.CheckLdapBinded()) {
                    switch(ModuleContext.Instance.LDAPManager.BindedResultCode) {
                        case DirectoryServiceErrorCode.AUTHENTICATE_ERROR:
                            this.searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_AUTHENTICATEERROR");
                            break;
                        case DirectoryServiceErrorCode.REGISTER_ERROR:
                            this.searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_REGISTERERROR");
                            break;
                        case DirectoryServiceErrorCode.CONNECTION_ERROR:
                            this.searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_CONNECTIONERROR");
                            break;
                        default:
                            this.searchTextBox.Text = StringUtils.GetString("CALLENIA_LDAP_NOTBINDTOSERVER");
                            break;
                    }
                    this.searchTextBox.SelectAll();
                }
                else {
                    // The local list is hidden so the LDAP results take its place, and the
                    // progress bar stays up until IsLdapQuerying turns false.
                    vm.DoQuery(textbox.Text);
                    this.localContactsScrollViewer.Visibility = Visibility.Hidden;
                    this.ldapQueryProgressBar.Visibility = Visibility.Visible;
                }

                LogManager.Debug("LDAPView::Enter key pressed, begin to query LDAP exit.");
            }
        }

        private void searchContactsListBox_ScrollChanged(object sender, ScrollChangedEventArgs e) {
            // Only moves larger than 10 pixels count, so tiny offset changes do not restart the
            // label timer or recompute the group letter.
            if(searchContactsListBox.Items.Count > 0 && isSvVerticalOffsetChanged()) {
                preSvScrollTime = DateTime.Now;
                startIndexListBoxDispatcherTime();
                showFirstGroupContent();
            }
        }

        private bool isSvVerticalOffsetChanged() {
            bool isSvVerticalOffsetChanged = false;

            ScrollViewer sv = (ScrollViewer)VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(searchContactsListBox, 0), 0);
            // For example, a previous offset of 100 and a current one of 108 do not count, but 112
            // does and becomes the new baseline.
            if(Math.Abs(sv.VerticalOffset - preSvVerticalOffset) > 10) {
                isSvVerticalOffsetChanged = true;
                preSvVerticalOffset = sv.VerticalOffset;
            }

            return isSvVerticalOffsetChanged;
        }

        private void startIndexListBoxDispatcherTime() {
            // Start is skipped while the timer is already running, so repeated scrolls do not
            // restart its interval.
            if(!indexListBoxDispatcher.IsEnabled) {
                indexListBoxDispatcher.Start();
            }
        }

        private void stopIndexListBoxDispatcherTime() {
            if(indexListBoxDispatcher.IsEnabled) {
                // The label is hidden only when a running timer is stopped; if the timer is
                // already off, the label is left as it is.
                indexContentLabel.Visibility = Visibility.Hidden;
                indexListBoxDispatcher.Stop();
            }
        }

        /// <summary>
        /// Finds the letter group at the top of the results by adding 30 per group header and one
        /// row height per item until the running total reaches the current offset.
        /// </summary>
        private void showFirstGroupContent() {
            ScrollViewer sv = (ScrollViewer)VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(searchContactsListBox, 0), 0);

            double currentOffset = sv.VerticalOffset;
            double accumulateOffset = 0;
            string currentIndex = string.Empty;
            ListBoxItem firstlib = searchContactsListBox.ItemContainerGenerator.ContainerFromItem(searchContactsListBox.Items[0]) as ListBoxItem;
            double itemHeight = firstlib.ActualHeight;
            foreach(ContactInfo contact in searchContactsListBox.Items) {
                if(string.IsNullOrEmpty(currentIndex)) {
                    accumulateOffset += 30;
                    currentIndex = contact.LDAPUserName.Substring(0, 1).Trim().ToUpper();
                }
                else {
                    if(string.Compare(currentIndex, contact.LDAPUserName.Substring(0, 1).Trim().ToUpper()) != 0) {
                        accumulateOffset += 30;
                        currentIndex = contact.LDAPUserName.Substring(0, 1).Trim().ToUpper();
                    }
                }

                // Example with 50-pixel rows at offset 120: Adam brings the total to 30 and then
                // 80, Amy to 130, and Bob's new header to 160. The total passes 120 at Bob's
                // header, so the label shows "B".
                if(accumulateOffset >= currentOffset) {
                    break;
                }
                accumulateOffset += itemHeight;
            }

            indexContentLabel.Content = currentIndex;
            indexContentLabel.Visibility = Visibility.Visible;
        }

        private void indexListBoxDispatcher_Tick(object sender, EventArgs e) {
            // The label is hidden only when the mouse is off the index and the last counted scroll
            // was more than two seconds ago.
            if(!indexListBox.IsMouseOver && !isContinuousScroll()) {
                stopIndexListBoxDispatcherTime();
            }
        }

        private bool isContinuousScroll() {
            bool isContinuousScroll = false;
            // Math.Abs makes a clock moved backwards still produce a positive gap.
            double secondDifference = Math.Abs((DateTime.Now - preSvScrollTime).TotalSeconds);

            if(secondDifference <= 2) {
                isContinuousScroll = true;
            }

            return isContinuousScroll;
        }

        private void stretchIndexListBox() {
            // 逐渐展开indexListBox
            CALLENIADoubleAnimation rda = new CALLENIADoubleAnimation();
            rda.From = 0.0;
            rda.To = searchContactsListBox.ActualWidth / 12;
            rda.Duration = new Duration(TimeSpan.FromMilliseconds(300));
            indexListBox.BeginAnimation(WidthProperty, rda);
        }

        private void shrinkIndexListBox() {
            CALLENIADoubleAnimation rda = new CALLENIADoubleAnimation();
            rda.From = indexListBox.ActualWidth;
            rda.To = 0;
            rda.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            indexListBox.BeginAnimation(WidthProperty, rda);
        }

        public void updateAndScrollToLocalContact(ContactInfo contact) {
            LogManager.Debug("LDAPView::addToLocalButton_Click enter.");

            // The local list is requeried first so the contact just added or updated is among the
            // items that scrollLocalContacts walks.
            updateLocalContacts();
            scrollLocalContacts(contact);

            LogManager.Debug("LDAPView::addToLocalButton_Click exit.");
        }

        public void updateLocalContacts() {
            LogManager.Debug("LDAPView::updateLocalContacts enter.");

            LDAPViewModel vm = this.DataContext as LDAPViewModel;
            vm.QueryLocalContacts();

            LogManager.Debug("LDAPView::updateLocalContacts exit.");
        }

        public void updateLocalFrequentContacts() {
            LogManager.Debug("LDAPView::updateLocalFrequentContacts enter.");

            LDAPViewModel vm = this.DataContext as LDAPViewModel;
            vm.QueryLocalFrequentContacts();

            LogManager.Debug("LDAPView::updateLocalFrequentContacts exit.");
        }

        public void scrollLocalContacts(ContactInfo contact) {
            // Clearing the search fires TextChanged, which removes any filter so the item index
            // below matches the full local list.
            searchTextBox.Text = "";
            localContactsScrollViewer.Visibility = Visibility.Visible;

            // The frequent-contacts expander's current height sits above the local list inside the
            // shared scroll viewer.
            double lfcExpanderOffset = lfcExpander.ActualHeight;
            double offset = 0;

            lcExpander.IsExpanded = true;

            // A fixed 35 is added before the item rows of the local list.
            offset += 35;

            int index = 0;

            ContactInfo lc = null;
            var localContacts = localContactsListBox.Items;
            foreach(ContactInfo localContact in localContacts) {
                // A row matches only when both the custom flag and the trimmed name agree; with no
                // match, lc stays null, selection is cleared and index ends equal to the item
                // count.
                if(contact.IsCustom == localContact.IsCustom) {
                    int compare = String.Compare(contact.LDAPUserName.Trim(), localContact.LDAPUserName.Trim());
                    if(compare == 0) {
                        lc = localContact;
                        break;
                    }
                }

                index++;
            }
            localContactsListBox.SelectedItem = lc;

            double itemHeight = 0;

            // Row height is taken from the first frequent-contact row only when that list has a
            // realized, expanded row; otherwise 65 is used. At index 0 the height does not matter.
            if(index > 0) { // just use localFreqContactListBox's item height if it has any
                if(localFreqContactsListBox.Items.Count > 0 && lfcExpander.IsExpanded) {
                    ListBoxItem firstlib = localFreqContactsListBox.ItemContainerGenerator.ContainerFromItem(localFreqContactsListBox.Items[0]) as ListBoxItem;
                    itemHeight = firstlib.ActualHeight;
                }
                else {
                    itemHeight = 65; // the container height in origin ldap view model
                }
            }

            offset += index * itemHeight;

            // Example: a 200-pixel frequent expander, index 4 and 65-pixel rows give 200 + 35 + 4
            // * 65 = 495.
            double targetOffset = lfcExpanderOffset + offset;
            if(targetOffset != localContactsScrollViewer.VerticalOffset)
                localContactsScrollViewer.ScrollToVerticalOffset(targetOffset);
        }

        private void addLocalContactButton_Click(object sender, RoutedEventArgs e) {
            LogManager.Debug("LDAPView::addLocalContactButton_Click enter.");

            WPFWindow mainWindow = ViewUtils.WPFWindow();
            this.Visibility = Visibility.Visible;
            // A new custom contact with zero dials is passed to the add-contact view on the main
            // window's side bar to be filled in.
            ContactInfo cm = new ContactInfo();
            cm.LocalDialCount = 0;
            cm.IsCustom = true;
            mainWindow.siderBar.MainPanel.addContactView.animatedShow(cm, null);

            LogManager.Debug("LDAPView::addLocalContactButton_Click exit.");
        }

        private void lfcDockPanel_MouseDown(object sender, MouseButtonEventArgs e) {
            LogManager.Debug("LDAPView::lfcDockPanel_MouseDown enter.");
            var dp = sender as DockPanel;
            // Clicking a row's panel opens the same detail as the row's detail button, through
            // detail_Click.
            this.detail_Click(dp, localFreqContactsListBox);
            LogManager.Debug("LDAPView::lfcDockPanel_MouseDown exit.");
        }

        private void lcDockPanel_MouseDown(object sender, MouseButtonEventArgs e) {
            LogManager.Debug("LDAPView::lcDockPanel_MouseDown enter.");
            var dp = sender as DockPanel;
            this.detail_Click(dp, localContactsListBox);
            LogManager.Debug("LDAPView::lcDockPanel_MouseDown exit.");
        }

        private void searchDockPanel_MouseDown(object sender, MouseButtonEventArgs e) {
            LogManager.Debug("LDAPView::searchDockPanel_MouseDown enter.");
            var dp = sender as DockPanel;
            this.detail_Click(dp, searchContactsListBox);
            LogManager.Debug("LDAPView::searchDockPanel_MouseDown exit.");
        }

        private void executePendingAnimations() {
            pendingAnimations.Clear();
        }

        public bool IsAnimating {
            get {
                return isAnimating;
            }
            set {
                // Only a change of value has an effect; turning the flag off empties
                // pendingAnimations.
                if(isAnimating != value) {
                    isAnimating = value;
                    if(!isAnimating) {
                        executePendingAnimations();
                    }
                }
            }
        }
    }
}
