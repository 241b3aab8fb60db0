using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// Per-user settings kept by the .NET settings store: the saved sign-in (user id, token and
    /// company id) that lets the next start resume the session, and view state of the packaging
    /// table and the inspector.
    /// </summary>
    public sealed class NativeSettings : ApplicationSettingsBase
    {
        public static NativeSettings Instance { get; } = (NativeSettings)Synchronized(new NativeSettings());

        [UserScopedSetting]
        public string ReadyCloudUserId
        {
            get => (string)this[nameof(ReadyCloudUserId)];
            set => this[nameof(ReadyCloudUserId)] = value;
        }

        [UserScopedSetting]
        public string ReadyCloudToken
        {
            get => (string)this[nameof(ReadyCloudToken)];
            set => this[nameof(ReadyCloudToken)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public long ReadyCloudCompanyId
        {
            get => (long)this[nameof(ReadyCloudCompanyId)];
            set => this[nameof(ReadyCloudCompanyId)] = value;
        }

        [UserScopedSetting]
        public string PackagingColumnSortMemberPath
        {
            get => (string)this[nameof(PackagingColumnSortMemberPath)];
            set => this[nameof(PackagingColumnSortMemberPath)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PackagingColumnSortDescendingDirection
        {
            get => (bool)this[nameof(PackagingColumnSortDescendingDirection)];
            set => this[nameof(PackagingColumnSortDescendingDirection)] = value;
        }

        [UserScopedSetting]
        public StringCollection InspectorSectionsSequence
        {
            get => (StringCollection)this[nameof(InspectorSectionsSequence)];
            set => this[nameof(InspectorSectionsSequence)] = value;
        }

        /// <summary>
        /// Null when no sequence was saved, which leaves the inspector's own order.
        /// </summary>
        public List<string> GetInspectorSectionsSequence()
        {
            return InspectorSectionsSequence?.Cast<string>().ToList();
        }

        public void SetInspectorSectionsSequence(List<string> sections)
        {
            var collection = new StringCollection();
            collection.AddRange(sections.ToArray());
            InspectorSectionsSequence = collection;
            Save();
        }

        /// <summary>
        /// Keeps the current session's sign-in for the next start.
        /// </summary>
        public static void SaveReadyCloudCredentials()
        {
            Instance.ReadyCloudUserId = Session.CurrentSession.UserId;
            Instance.ReadyCloudToken = Session.CurrentSession.Token;
            Instance.ReadyCloudCompanyId = Session.CurrentSession.OrganizationId;
            Instance.Save();
        }
    }
}
