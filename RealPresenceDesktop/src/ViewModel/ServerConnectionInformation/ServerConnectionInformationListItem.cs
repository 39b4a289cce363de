/*
 * A bindable entry for one row of the server connection information list, holding a title, a body,
 * an optional description and an integer indicator image index. Every setter compares the new
 * value with the stored one and raises a change notification only on a real change. HasDescription
 * is derived from Description and is not stored.
 */
#region Using Directives

using System;

using RealPresenceDesktop.Utilities;

#endregion

namespace RealPresenceDesktop.ViewModel.ServerConnectionInformation
{
    public class ServerConnectionInformationListItem : ViewModelBase
    {
        private int indicatorImageIndex = 0;
        public int IndicatorImageIndex
        {
            set
            {
                if (indicatorImageIndex != value)
                {
                    indicatorImageIndex = value;
                    OnPropertyChanged("IndicatorImageIndex");
                }
            }

            get
            {
                return indicatorImageIndex;
            }
        }

        private string title = "";
        public string Title
        {
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }

            get
            {
                return title;
            }
        }

        private string body = "";
        public string Body
        {
            set
            {
                if (body != value)
                {
                    body = value;
                    OnPropertyChanged("Body");
                }
            }

            get
            {
                return body;
            }
        }

        private string description = "";
        public string Description
        {
            set
            {
                if (description != value)
                {
                    description = value;
                    OnPropertyChanged("Description");
                    // HasDescription has no setter of its own, so it is re-announced here whenever
                    // Description changes.
                    OnPropertyChanged("HasDescription");
                }
            }

            get
            {
                return description;
            }
        }

        public bool HasDescription
        {
            get
            {
                // Returns false for both null and empty; a description made only of spaces still
                // counts as present.
                return Description != null && !Description.Equals(string.Empty);
            }
        }

        public ServerConnectionInformationListItem()
        {
        }

        /// <summary>
        /// Assigns through the setters, so a null argument replaces the empty-string default and
        /// raises a notification like any other change.
        /// </summary>
        public ServerConnectionInformationListItem(string initTitle, int initImageID, string initBody, string initDesc)
        {
            Title = initTitle;
            IndicatorImageIndex = initImageID;
            Body = initBody;
            Description = initDesc;
        }
    }
}
