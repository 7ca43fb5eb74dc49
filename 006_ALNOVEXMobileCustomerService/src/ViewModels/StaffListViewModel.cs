/*
 * Shows the editorial policy's staff as a list of Staff items. On arrival it uses the staff list
 * passed by the previous page under the staffList key, or fetches the policy itself when none was
 * passed. Each entry's header is then split into a separate name and title. A list that is already
 * filled is kept, so returning to the page does no work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using ALNOVEX.Mobile.CustomerService.Resources;
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using ALNOVEX.MobileTemplate.CustomPages;
using Task = System.Threading.Tasks.Task;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    public class StaffListViewModel : BaseTemplateViewModel, INavigationAware, INavigatedAware, IInitialize
    {
        private ObservableCollection<Staff> _staffItems;
        private IAccreditation _accreditation { get; }

        public ObservableCollection<Staff> StaffList
        {
            get => _staffItems;
            set
            {
                // Equals compares the collection instances, so assigning the same collection
                // raises nothing, while a new collection notifies under PropertyNames.StaffList.
                if (Equals(_staffItems, value))
                {
                    return;
                }
                _staffItems = value;
                OnPropertyChanged(PropertyNames.StaffList);
            }
        }

        public ICommand BackCommand { get; }

        public StaffListViewModel(
            IAccreditation accreditation,
            IEventAggregator eventAggregator,
            INavigationService navigationService) :
            base(eventAggregator, navigationService)
        {
            _accreditation = accreditation;
            BackCommand = new DelegateCommand(BackHandler);
        }

        public void Initialize(INavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            //try accessing from navigation parameter first 
            if (StaffList != null && StaffList.Any())
                return;
            
            IList<StaffMemberList> _staffList = null;
            // This is false when the key is absent, and in that case the policy is fetched below
            // instead.
            var staffListPresent = parameters.TryGetValue("staffList", out _staffList);
            if (staffListPresent)
            {
                StaffList = new ObservableCollection<Staff>(_staffList.Select(a =>
                {
                    Staff item = new Staff();
                    // The first header line, with trailing commas removed, becomes the name, and
                    // the second line, trimmed, becomes the title. A header of "Name," then a
                    // newline then " Title " gives "Name" and "Title". The header must therefore
                    // hold at least two lines.
                    item.StaffName = a.StaffHeader.Split('\n')[0].TrimEnd(',');
                    item.StaffTitle = a.StaffHeader.Split('\n')[1].Trim();
                    item.StaffHeader = a.StaffHeader;
                    item.StaffInfo = a.StaffContent;
                    return item;
                }));
            }
            else
            {
                // Fallback when no list was passed, with each entry mapped exactly as in the
                // branch above.
                var editorialResponse = await _accreditation.GetEditorialPolicyAsync();
                StaffList = new ObservableCollection<Staff>(editorialResponse.StaffList.Select(a =>
                {
                    Staff item = new Staff();
                    item.StaffName = a.StaffHeader.Split('\n')[0].TrimEnd(',');
                    item.StaffTitle = a.StaffHeader.Split('\n')[1].Trim();
                    item.StaffHeader = a.StaffHeader;
                    item.StaffInfo = a.StaffContent;
                    return item;
                }));

            }
        }
        private async void BackHandler()
        {
            await NavigationService.GoBackAsync();
        }
    }
}
