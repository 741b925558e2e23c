/*
 * Wraps a dynamically typed entity as a bindable save location. Read-only properties forward to
 * the entity, while the methods that change the path call into it and then raise change
 * notifications for Path and DisplayPath so bound views refresh. Selection state is held by the
 * wrapper itself. Callbacks given to the constructor open a page for a location and explore it,
 * and exploring is offered only when that callback was supplied.
 */
using PelreLin.Common;
using PelreLin.Model.SybevanCommon.Interface;
using PelreLin.Multilingual;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PelreLin.Model.SybevanCommon
{
    public class SaveLocation : ISaveLocation, INotifyPropertyChanged
    {
        /// <summary>
        /// Members are resolved at runtime, so an entity lacking one of the forwarded members fails
        /// only when that member is first used.
        /// </summary>
        private dynamic _entity;
        private Func<string, string, bool> _exploreLocationFunc;
        private Func<string, bool> _accessToPelnovelPage;

        private bool _isSelected;
        private RelayCommand _accessToPelnovelPageCommand;

        #region Contructors
        public SaveLocation(object entity, Func<string, bool> accessToPelnovelPage, Func<string, string, bool> func = null)
        {
            _entity = entity;
            _accessToPelnovelPage = accessToPelnovelPage;
            _exploreLocationFunc = func;
            IsSelected = false;
        }
        #endregion


        #region Properties Interface
        public string LocationId { get { return _entity.LocationId; } }
        public string Type { get { return _entity.Type; } }

        public string DisplayName { get { return _entity.DisplayName; } }
        public BitmapImage Icon { get { return _entity.Icon; } }
        public string DisplayPath { get { return _entity.DisplayPath; } }
        public string Path { get { return _entity.Path; } }
        public bool IsAvailable { get { return _entity.IsAvailable; } }
        public bool IsExpired { get { return _entity.IsExpired; } }
        public Task<bool> UpdatePathAsync(string path, CancellationToken token)
        {
            // The task is created unstarted; the caller must Start it, or awaiting it never
            // completes.
            return new Task<bool>(() =>
            {
                // The entity's async update is run to completion inside the task body, so the
                // notifications below fire only after the new path is in place.
                var valid = TaskHelper.RunSync(_entity.UpdatePathAsync(path, token), token);
                PropertyChanged.RaisePropertyChanged(this, "Path");
                PropertyChanged.RaisePropertyChanged(this, "DisplayPath");
                return valid;
            });
        }
        public bool UpdatePathWithoutVerify(string path, string dispayPath)
        {
            var valid = _entity.UpdatePathWithoutVerify(path, dispayPath);
            // Notifications are raised whatever the entity returns, unlike the dialog path below.
            PropertyChanged.RaisePropertyChanged(this, "Path");
            PropertyChanged.RaisePropertyChanged(this, "DisplayPath");
            return valid;
        }
        public bool ShowBrowseFolderDialog(Window owner, CancellationToken token)
        {
            bool result = _entity.ShowBrowseFolderDialog(owner, token);
            // Path notifications are raised only when the dialog reports success.
            if (result == true)
            {
                PropertyChanged.RaisePropertyChanged(this, "Path");
                PropertyChanged.RaisePropertyChanged(this, "DisplayPath");
            }
            return result;
        }
        #endregion

        public bool IsSelected
        {
            get { return _isSelected; }
            set { PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected"); }
        }

        /// <summary>
        /// An expired location stays listed even when it is not available.
        /// </summary>
        public bool ShowLocation { get { return IsAvailable || IsExpired; } }

        public string MessageCloudExpired
        {
            get { return String.Format(Resources.UID_SAVEOPT_CLOUD_EXPIRED, Resources.UID_SETTING_ABOUT_TITLE, DisplayName, DisplayName); }
        }


        public RelayCommand AccessToPelnovelPageCommand
        {
            get
            {
                // Created once and cached, so bindings always get the same command instance;
                // parameters that are not strings are ignored.
                return _accessToPelnovelPageCommand ?? (_accessToPelnovelPageCommand = new RelayCommand(
                    x =>
                    {
                        string location = x as string;
                        if (location != null)
                            _accessToPelnovelPage(location);
                    }, null
                ));
            }
        }

        public bool CanExploreLocation()
        {
            return _exploreLocationFunc != null;
        }

        public bool ExploreLocation()
        {
            // Mirrors CanExploreLocation: without a callback, exploring reports false.
            if (_exploreLocationFunc == null) return false;
            return _exploreLocationFunc(LocationId, Path);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
