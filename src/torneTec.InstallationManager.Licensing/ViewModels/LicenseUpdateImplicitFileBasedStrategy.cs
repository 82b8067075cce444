namespace torneTec.InstallationManager.Licensing.ViewModels
{
	using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using torneTec.InstallationManager.Licensing.Misc;
	using torneTec.SessionManager;
	using torneTec.SessionManager.Licensing;
	using Prism.Regions;
	using Models;
	using Properties;
	using System.Collections.ObjectModel;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Input;

	public class LicenseUpdateImplicitFileBasedStrategy : LicenseUpdateStrategy
	{
		private ListCollectionView lanContainers;
		// Collection as implementation for ICollectionView
		private readonly ObservableCollection<ContainerViewModel> innerLanContainersCollection = new ObservableCollection<ContainerViewModel>();		
		// Flag to indicate that the inner collection (properties) have to be updated
		private bool updateInnerLanContainersCollection = false;
		private bool updateInnerTicketsCollection = false;
		/// <summary>
		/// The key is the container serial. The tuple holds the container, the string returned with
		/// its tickets, and the tickets offered for update.
		/// </summary>
		private readonly Dictionary<string, Tuple<ContainerViewModel, string, List<TicketViewModel>>> lanContainerInfos = new Dictionary<string, Tuple<ContainerViewModel, string, List<TicketViewModel>>>();
		/// <summary>
		/// Set by the file creation and apply callbacks, read by SendReceiptsCompleted, and cleared
		/// only by Reset.
		/// </summary>
		private bool errorOccurred = false;

		#region Constructor

		public LicenseUpdateImplicitFileBasedStrategy()
		{
			// tickets are always grouped by server address 
			Tickets.GroupDescriptions.Add(new PropertyGroupDescription("ServerAddress"));
		}

		#endregion

		#region Properties

		public string DisplayNameChooseTargetContainer => Resources.LicenseUpdateImplicitFileBasedStrategy_DisplayNameChooseTargetContainer_Select_CmContainer;

		public string LongDescriptionChooseTargetContainer => Resources.LicenseUpdateImplicitFileBasedStrategy_LongDescriptionChooseTargetContainer_Select_the_CmContainer_on_which_to_update_licenses__On_the_next_page_you_can_select_the_licenses_which_should_actually_be_updated_;

		public override string DisplayNameFinish => Succeeded ? Resources.LicenseUpdateViewModel_DisplayNameFinish_Completed : Resources.LicenseUpdateViewModel_DisplayNameFinish_Failed;

		public ICollectionView LanContainers
		{
			get
			{
				if (lanContainers == null)
				{
					// The view is created lazily on first access, and sorting and grouping are
					// applied only once.
					lanContainers = new ListCollectionView(innerLanContainersCollection);
					lanContainers.SortDescriptions.Add(new SortDescription("Serial", ListSortDirection.Ascending));
					lanContainers.GroupDescriptions.Add(new PropertyGroupDescription("ServerAddress"));
				}

				return lanContainers;
			}
		}

		/// <summary>
		/// Returns the containers which are checked.
		/// </summary>
		/// <returns>Returns the containers which are checked.</returns>
		private List<ContainerViewModel> CheckedContainers
		{
			get
			{
				var containers = innerLanContainersCollection.Where(container => container.IsChecked).ToList();
				return containers;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates the inner tickets collection.
		/// </summary>
		private void UpdateInnerTicketsCollection()
		{
			try
			{
				// Tickets are gathered into a temporary list and added in one call. Collected
				// tickets of containers that are currently unchecked are not shown.
				InnerTicketsCollection.Clear();
				// The flag is cleared before rebuilding, so a rebuild that throws is not retried
				// on the next visit to the licenses page.
				this.updateInnerTicketsCollection = false;
				var tickets = new ObservableCollection<TicketViewModel>();
				foreach (var container in CheckedContainers)
				{
					if (lanContainerInfos.TryGetValue(container.Serial, out var containerInfo))
					{
						tickets.AddRange(containerInfo.Item3);
					}
				}

				InnerTicketsCollection.AddRange(tickets);
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex);
			}
		}

		/// <summary>
		/// Updates the inner licenses collection respectively the properties after the cm containers are collected.
		/// </summary>
		private void UpdateInnerLanContainersCollection()
		{
			SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.");			
			try
			{
				innerLanContainersCollection.Clear();
				// The flag is cleared here, so OnNavigatedTo rebuilds the container list only once
				// after each Reset.
				this.updateInnerLanContainersCollection = false;
				var containers = new ObservableCollection<ContainerViewModel>();
				// Activation-based LAN containers are added before dongles. The view sorts by
				// serial and groups by server address anyway.
				foreach (var container in LicenseContainers.Instance.LanTornetecAct)
				{
					containers.Add(new ContainerViewModel(container));
				}

				foreach (var container in LicenseContainers.Instance.LanTornetecDongles)
				{
					containers.Add(new ContainerViewModel(container));
				}

				innerLanContainersCollection.AddRange(containers);
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}

			SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.");
		}

		/// <summary>
		/// Handles the event after the file has been created.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">Event arguments.</param>
		private void ImplicitFileBasedUpdateFileCreationCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			try
			{
				// process the called method
				var result = (object[])args.Result;
				var lanContainerNamesAndUpdateFileContents = (List<Tuple<string, string, CallResult>>)result[1];
				var executeCommandWhenFinished = (ICommand)result[2];

				var serialsWithError = new List<string>();
				var successfulOperation = false;
				var lanContainersSuccessfullyRead = new List<Tuple<CmContainer, string>>();
				foreach (var item in lanContainerNamesAndUpdateFileContents)
				{
					if (item.Item3.Type != CallResultType.OK)
					{
						// call failed
						// report error since for this container no update should be done
						serialsWithError.Add(item.Item1);						
					}
					else
					{
						// ok
						successfulOperation = true;
						// The serial coming back from the background call must be a key in
						// lanContainerInfos. PerformLicenseUpdate only builds update sets from
						// those keys, so a missing key would throw and abort the whole callback.
						var containerInfo = this.lanContainerInfos[item.Item1];
						lanContainersSuccessfullyRead.Add(new Tuple<CmContainer, string>(containerInfo.Item1.WrappedItem, item.Item2));
					}
				}

				if (serialsWithError.Count > 0)
				{
					// define error message to show
					errorOccurred = true;
					var errorMessage = string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_An_error_occurred_for_the_following_CmContainer_s____0__, serialsWithError.GetSingleQuotedCommaSeparatedStrings());
					if (successfulOperation)
					{
						errorMessage += Environment.NewLine + Resources.LicenseUpdateImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_License_update_will_be_continued_only_for_the_other_CmContainers_;
					}

					UserInteraction.ShowMessageBox(errorMessage, Resources.Error_occurred, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
				}

				if (successfulOperation)
				{
					BackgroundOperations.ApplyUpdateFilesToContainers(lanContainersSuccessfullyRead, executeCommandWhenFinished, this.ApplyUpdateFilesToContainersCompleted);
				}
				else
				{
					// Reached only when no container returned OK. If the list were empty, this
					// index would throw, and the catch would log it without finishing the wizard.
					// The message uses the first entry only, while a later assignment to Result
					// overwrites the earlier ones.
					var innerCallResult = lanContainerNamesAndUpdateFileContents[0].Item3;
					var errorText = lanContainerNamesAndUpdateFileContents[0].Item1;
					Result = string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Failed_to_update_licenses_from_CmContainer___0___, errorText);
					Result = CallResult.GenerateMessageString(innerCallResult, string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Failed_to_update_licenses_on_CmContainer___0___, errorText), false);
					if (serialsWithError.Count > 1)
					{
						Result = CallResult.GenerateMessageString(innerCallResult, string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_Failed_to_update_licenses__Here_is_further_error_info_for_CmContainer___0___, errorText), false);
					}

					this.Succeeded = successfulOperation;
					this.Finished = true;
					OnPropertyChanged(string.Empty);
					executeCommandWhenFinished.Execute(null);
				}
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}
		}

		/// <summary>
		/// Handles the event after the update files have been applied to the containers.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">Event arguments.</param>
		private void ApplyUpdateFilesToContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			try
			{
				var result = (object[])args.Result;
				var lanContainerNamesAndCallResults = (List<Tuple<string, CallResult>>)result[1];
				var executeCommandWhenFinished = (ICommand)result[2];
				var serialsWithError = new List<string>();
				var ticketsSetsToSendReceiptsFor = new List<Tuple<CmContainer, List<CmTicket>>>();
				foreach (var item in lanContainerNamesAndCallResults)
				{
					// Receipts are queued for every container that reports back, including those
					// whose apply step failed. The ticket list is the container's full filtered
					// set, not just the checked tickets.
					var containerInfo = this.lanContainerInfos[item.Item1];
					var containerTickets = new List<CmTicket>();
					foreach (var ticketViewModel in containerInfo.Item3)
					{
						containerTickets.Add(ticketViewModel.WrappedItem);
					}

					ticketsSetsToSendReceiptsFor.Add(new Tuple<CmContainer, List<CmTicket>>(containerInfo.Item1.WrappedItem, containerTickets));
					if (item.Item2.Type != CallResultType.OK)
					{
						serialsWithError.Add(item.Item1);
					}
				}

				if (serialsWithError.Count > 0)
				{
					errorOccurred = true;
					var errorMessage = string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ImplicitFileBasedUpdateFileCreationCompleted_An_error_occurred_for_the_following_CmContainer_s____0__, serialsWithError.GetSingleQuotedCommaSeparatedStrings());
					UserInteraction.ShowMessageBox(errorMessage, Resources.Error_occurred, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
				}

				// Receipts are sent even after apply errors. The final result is decided in
				// SendReceiptsCompleted through errorOccurred.
				GatewayAccess.SendReceipts(ticketsSetsToSendReceiptsFor, executeCommandWhenFinished, SendReceiptsCompleted);
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}
		}

		/// <summary>
		/// Handles the event after the license update has been committed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">Event arguments.</param>
		private void SendReceiptsCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			try
			{
				var result = (object[])args.Result;
				var lanContainerNamesAndCallResults = (List<Tuple<string, CallResult>>)result[1];
				var executeCommandWhenFinished = (ICommand)result[2];
				var serialsWithError = new List<string>();
				foreach (var item in lanContainerNamesAndCallResults)
				{
					if (item.Item2.Type != CallResultType.OK)
					{
						serialsWithError.Add(item.Item1);
					}
				}

				// errorOccurred carries failures from the file creation and apply steps. Any
				// earlier failure therefore marks the whole update as failed, even when every
				// receipt succeeds. In that case the serial list in the message may be empty.
				if (serialsWithError.Count > 0 || errorOccurred)
				{
					Result = string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_SendReceiptsCompleted_An_error_occurred_while_trying_to_send_a_receipt_for_CmContainer_s____0__, serialsWithError.GetSingleQuotedCommaSeparatedStrings());
					this.Succeeded = false;
					this.Finished = true;
				}
				else
				{
					// signalize that we are done!!
					Result = Resources.LicenseUpdateImplicitFileBasedStrategy_SendReceiptsCompleted_Successfully_updated_licenses_;
					this.Succeeded = true;
					this.Finished = true;
				}


				// The LAN refresh raises LicenseContainersOnPropertyChanged. Finished is set
				// before this line, so that handler does not reset the finished wizard.
				LicenseContainers.Instance.Refresh(CmContainerLocation.Lan);

				// An empty property name notifies WPF that all properties changed.
				// DisplayNameFinish, Result and Succeeded are then re-read.
				OnPropertyChanged(string.Empty);
				executeCommandWhenFinished.Execute(null);
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}
		}

		/// <summary>
		/// Collect tickets for CmContainers.
		/// </summary>
		/// <param name="containers">The CmContainer for which to collect also the tickets.</param>
		/// <param name="executeCommandWhenFinished">The command to execute when finished.</param>
		private void CollectTicketsForContainers(List<ContainerViewModel> containers, ICommand executeCommandWhenFinished)
		{
			GatewayAccess.GetTicketsForContainers(containers, executeCommandWhenFinished, GetTicketsForContainersCompleted);
		}

		// Handle the event after the tickets have been collected for the containers.
		private void GetTicketsForContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			try
			{
				var result = (object[])args.Result;
				var lanContainerNamesAndTickets = (List<Tuple<ContainerViewModel, string, CallResult>>)result[1];
				var executeCommandWhenFinished = (ICommand)result[2];
				var serialsWithError = new List<string>();
				bool successFulOperation = false;
				
				foreach (var item in lanContainerNamesAndTickets)
				{
					if (item.Item3.Type != CallResultType.OK)
					{
						// call failed
						// report failed serials
						serialsWithError.Add(item.Item1.Serial);
					}
					else
					{
						// ok
						successFulOperation = true;
					}
				}

				if (serialsWithError.Count > 0)
				{
					var errorMessage = string.Format(Resources.GetTicketsForContainersCompleted_Failed_to_get_license_information_for_the_following_CmContainer, serialsWithError.GetSingleQuotedCommaSeparatedStrings());
					if (successFulOperation)
					{
						errorMessage += Environment.NewLine + Resources.LicenseUpdateImplicitFileBasedStrategy_GetTicketsForContainersCompleted_Licenses_can_be_updated_only_from_the_other_CmContainers_;
					}

					UserInteraction.ShowMessageBox(errorMessage, Resources.Error_occurred, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
				}

				// If every container failed, the next-view command is never executed. The wizard
				// then stays on the container page after the error box.
				if (successFulOperation)
				{
					foreach (var item in lanContainerNamesAndTickets)
					{
						if (item.Item3.Type == CallResultType.OK)
						{
							var ticketsSet = new List<TicketViewModel>();
							foreach (CmTicket cmTicket in item.Item1.AssociatedTickets)
							{
								// Only tickets accepted by AppliesToUpdate(false) are offered for
								// update. A container can therefore contribute an empty list.
								if (cmTicket.AppliesToUpdate(false))
								{
									ticketsSet.Add(new TicketViewModel(cmTicket) { ServerAddress = item.Item1.ServerAddress });
								}
							}
							// Dictionary.Add throws on a duplicate serial.
							// ConfirmNavigationRequest only requests serials that are not yet
							// keys, which keeps keys unique until Reset clears them.
							this.lanContainerInfos.Add(item.Item1.Serial, new Tuple<ContainerViewModel, string, List<TicketViewModel>>(item.Item1, item.Item2, ticketsSet));
						}
					}

					// Update inner tickets collection
					UpdateInnerTicketsCollection();

					// do final action to be performed
					executeCommandWhenFinished.Execute(null);
				}
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}					
		}

		/// <summary>
		/// Checks the refresh containers.
		/// </summary>
		/// <returns>True, if refresh was triggered, otherwise false.</returns>
		private bool CheckRefreshContainers()
		{
			bool refreshTriggered = false;
			// Has any scan for LAN containers been performed? if not then perform it for the first time.
			if (!LicenseContainers.Instance.LanContainersCollected)
			{
				LicenseContainers.Instance.Refresh(CmContainerLocation.Lan);
				refreshTriggered = true;
			}

			return refreshTriggered;
		}
		#endregion

		#region Overridden methods

		/// <summary>
		/// Confirms a navigation request.
		/// </summary>
		/// <param name="navigationContext">The navigation context.</param>
		/// <param name="navigateToNextView">Command that navigates to the next view.</param>
		/// <returns><see langword="true" /> if navigation request is accepted, otherwise <see langword="false" />.</returns>
		protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView)
		{
			try
			{
				if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseLicensesView")
				{
					if (navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString == "LicenseUpdateChooseTargetContainerView")
					{
						// Check if a container has been chosen
						if (CheckedContainers.Count == 0)
						{
							UserInteraction.ShowMessageBox(Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_No_CmContainer_selected_is_to_be_updated_, Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_No_CmContainer_Selected, MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						}

						// The property builds a new filtered list on each access, so it is read
						// once and reused below.
						var containers = CheckedContainers;
						bool containerRequiresFirmwareUpdate = false;
						foreach (var container in containers)
						{
							if (container.FirmwareUpdateRequired)
							{
								containerRequiresFirmwareUpdate = true;
								break;
							}
						}

						if (containerRequiresFirmwareUpdate)
						{
							UserInteraction.ShowMessageBox(Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_At_least_one_selected_target_CmContainer_needs_a_firmware_update_before_you_can_update_licenses_, Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_Firmware_Update_Required, MessageBoxButton.OK, MessageBoxImage.Hand);
							return false;
						}

						// Collect tickets for these containers if not collected already
						var containersToCollectTicketsFor = new List<ContainerViewModel>();
						foreach (var container in containers)
						{
							// Serials already in lanContainerInfos keep the tickets from an
							// earlier collection until Reset or Rescan.
							if (!this.lanContainerInfos.ContainsKey(container.Serial))
							{
								containersToCollectTicketsFor.Add(container);
							}
						}

						// Collect ticket information in a background operation
						if (containersToCollectTicketsFor.Count > 0)
						{
							// Collection runs in the background. Navigation is refused here and
							// later driven by executing navigateToNextView from
							// GetTicketsForContainersCompleted.
							CollectTicketsForContainers(containersToCollectTicketsFor, navigateToNextView);
							return false;
						}

						// Update inner tickets collection
						UpdateInnerTicketsCollection();
					}
				}
				else if (navigationContext.Uri.OriginalString == "LicenseUpdateFinishView")
				{
					// The first visit to the finish view starts the update and refuses navigation.
					// Once Finished is true, a second pass refreshes tickets, and navigation is
					// allowed only after that.
					if (!this.Finished)
					{
						// Let's update the licenses
						var ticketsToUpdate = this.CheckedTickets;
						// Checked before the maximum count and before the confirmation dialog, so
						// the user never confirms an update of zero licenses.
						if (ticketsToUpdate.Count < 1)
						{
							UserInteraction.ShowMessageBox(Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_No_licenses_are_selected_to_be_updated_, Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_No_License_Selected, MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						}
						else if(ticketsToUpdate.Count > ApplicationSettings.LicenseAdministrationMaxCount)
						{
							UserInteraction.ShowMessageBox(string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_The_number_of_licenses_which_can_be_updated_in_one_step_is_limited_to__0__, ApplicationSettings.LicenseAdministrationMaxCount), Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_Can_Not_Update_All_Licenses, MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						}

						string message = string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_Do_you_really_want_to_update__0__license_s___, ticketsToUpdate.Count);
						string timeInfo = Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_This_may_take_some_minutes_;
						if (ticketsToUpdate.Count > ApplicationSettings.EstimatedUpdateDurationSetSize)
						{
							// Integer division: for example 25 licenses with a set size of 10 and
							// 3 minutes per set gives (25 / 10) * 3 = 6 minutes. The remainder set
							// is dropped, which is why the message reads "longer than". This
							// branch only runs when the count exceeds the set size, so the
							// quotient is at least 1.
							int estimatedMinutes = (ticketsToUpdate.Count / ApplicationSettings.EstimatedUpdateDurationSetSize) * ApplicationSettings.EstimatedUpdateDurationMinutesPerSet;
							timeInfo = string.Format(Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_This_may_take_longer_than__0__minutes_, estimatedMinutes);
						}

						if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(message + timeInfo, Resources.LicenseUpdateImplicitFileBasedStrategy_ConfirmNavigationRequest_Update_licenses_, MessageBoxButton.YesNo, MessageBoxImage.Question))
						{
							return false;
						}

						// PerformLicenseUpdate starts a chain of background steps: file creation,
						// then apply, then receipts. The final step executes navigateToNextView.
						PerformLicenseUpdate(navigateToNextView);

						// Do not navigate here, allow navigation later/asynchronously
						return false;
					}
					else if (!TicketsRefreshedAfterUpdate)
					{
						RefreshTicketsForLicenseUpdate(navigateToNextView);

						// Do not navigate until we know of failed licenses
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
				// Any exception blocks navigation instead of moving to a page in an unknown state.
				return false;
			}


			// navigate to next page / let us do the license update
			return true;
		}

		/// <summary>
		/// Called when [navigated to].
		/// </summary>
		/// <param name="navigationContext">The navigation context.</param>
		protected internal override void OnNavigatedTo(NavigationContext navigationContext)
		{
			if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseTargetContainerView")
			{
				// Has any scan for LAN containers been performed? if not then perform it for the first time.
				if (!CheckRefreshContainers())
				{
					if (this.updateInnerLanContainersCollection)
					{
						UpdateInnerLanContainersCollection();
					}
				}
			}
			else if (navigationContext.Uri.OriginalString == "LicenseUpdateChooseLicensesView")
			{
				if (!CheckRefreshContainers())
				{
					// After a Reset, the ticket list is rebuilt from containers that are checked
					// and already collected.
					if (this.updateInnerTicketsCollection)
					{
						UpdateInnerTicketsCollection();
					}
				}
			}
		}

		/// <summary>
		/// Performs the license update.
		/// </summary>
		/// <param name="executeCommandWhenFinished">The command to execute when finished.</param>
		/// <remarks>
		/// Implicit stepwise creates for LAN CM Containers update files as well as applying.
		/// </remarks>
		protected internal override void PerformLicenseUpdate(ICommand executeCommandWhenFinished)
		{
			try
			{
				SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.");
				this.ProcessedTicketsCollection.Clear();
				var updateSets = new List<Tuple<string, string, List<CmTicket>>>();
				// Only containers whose tickets were collected are considered. Containers that
				// were unchecked afterward can still contribute tickets that remain checked.
				foreach (string lanContainer in lanContainerInfos.Keys)
				{
					var containerInfo = this.lanContainerInfos[lanContainer];
					var ticketsSet = new List<CmTicket>();
					foreach (TicketViewModel ticketView in containerInfo.Item3)
					{
						if (ticketView.IsChecked)
						{
							this.ProcessedTicketsCollection.Add(ticketView);
							ticketsSet.Add(ticketView.WrappedItem);
						}
					}

					// Containers with no checked tickets are left out, so no empty update set is
					// sent.
					if (ticketsSet.Count > 0)
					{
						updateSets.Add(new Tuple<string, string, List<CmTicket>>(lanContainer, containerInfo.Item2, ticketsSet));
					}
				}

				GatewayAccess.UpdateLicenses(updateSets, executeCommandWhenFinished, ImplicitFileBasedUpdateFileCreationCompleted);
				SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.");
			}
			catch (Exception ex)
			{
				// Only exceptions thrown while building or starting the request land here.
				// Failures in the background steps are reported through their own callbacks.
				this.Succeeded = false;
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}
		}

		/// <summary>
		/// Does a rescan of the involved license containers.
		/// </summary>
		protected internal override void Rescan()
		{
			try
			{
				// Reset the inner containers collection
				innerLanContainersCollection.Clear();
				// Clear the tickets collection.
				this.InnerTicketsCollection.Clear();
				// Update LAN container collection
				LicenseContainers.Instance.Refresh(CmContainerLocation.Lan);
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex);
			}
		}

		/// <summary>
		/// Resets the <see cref="LicenseUpdateStrategy"/> to its initial state.
		/// </summary>
		protected internal override void Reset()
		{
			base.Reset();

			// Flag to indicate that inner properties (collections) should be updated
			this.updateInnerLanContainersCollection = true;
			// Both flags make the next OnNavigatedTo rebuild the lists, unless a container refresh
			// is started first.
			this.updateInnerTicketsCollection = true;
			// Clear inner collections
			this.innerLanContainersCollection.Clear();
			// Clearing the infos forces the tickets to be collected again on the next move from
			// the container page.
			this.lanContainerInfos.Clear();
			// old error state
			errorOccurred = false;
		}
		
		/// <summary>
		/// Fires when properties of the <see cref="LicenseContainers" /> instance are changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">A <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
		internal override void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Check for navigation events after successful license update
				if (!Finished)
				{
					// First check current navigation action without actually executing it (since container collection may have changed)
					if (LicenseAdministrationScenarioViewModel.CurrentNavigationJournalEntry.Uri.OriginalString == "LicenseUpdateChooseTargetContainerView")
					{
						// update inner containers
						UpdateInnerLanContainersCollection();
						// update ticket info for possibly new selected container
						UpdateInnerTicketsCollection();
					}
					else
					{
						// otherwise trigger a reset
						TriggerReset();
					}
				}
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex);
			}
		}
		#endregion
	}
}
