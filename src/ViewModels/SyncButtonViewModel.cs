/*
 * Drives the sync status button. ChangeState maps each Sync value to an image path, title and
 * tooltip, then records it in State. Entering Ing turns on a 300 ms timer; entering Ed or Error
 * turns it off. While the timer runs, each tick swaps only the image, stepping through the states
 * from Error onward, so the icon animates while title, tooltip and State stay put.
 */
using System;
using System.Timers;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels {

	public class SyncButtonViewModel: PropertyNotifier {
		private string _image;
		private string _title;
		private string _tooltip;

		private System.Timers.Timer _animationTimer = new System.Timers.Timer(300) {Enabled = false};

		private Sync _animationState = Sync.Error;
		private Sync _currentState = Sync.Error;

		public string Image {
			get => _image;

			set {
				if (string.Equals(_image, value)) {
					return;
				}

				this.SetField(ref _image, value);
				OnPropertyChanged(nameof(Image));
			}
		}

		public string Title {
			get => _title;

			set {
				if (string.Equals(_title, value)) {
					return;
				}

				this.SetField(ref _title, value);
				OnPropertyChanged(nameof(Title));
			}
		}

		public string Tooltip {
			get => _tooltip;

			set {
				if (string.Equals(_tooltip, value)) {
					return;
				}

				this.SetField(ref _tooltip, value);
				OnPropertyChanged(nameof(Tooltip));
			}
		}

		public Sync State {
			get => _currentState;

			set {
				if (_currentState == value) {
					return;
				}

				_currentState = value;
				OnPropertyChanged(nameof(State));
			}
		}

		/// <summary>
		/// Starts in the disconnected look before the timer is wired; State already holds Error, so
		/// no State change is raised here.
		/// </summary>
		public SyncButtonViewModel() {
			ChangeState(Sync.Error, false);
			_animationTimer.Elapsed += _animationTimer_Elapsed;
		}

		public void EnableAnimation(bool enable) {
			// Returns early when nothing changes, so repeated Ing calls don't restart the image
			// cycle at Error.
			if (_animationTimer.Enabled == enable) {
				return;
			}

			_animationState = Sync.Error;
			_animationTimer.Enabled = enable;
		}

		public void ChangeState(Sync state, bool imageOnly = false) {
			try {
				switch (state) {
					case Sync.Ing:
						Image = "/ReadyShipper;component/Images/main_panel/sync-in-progress.png";
						// Timer ticks pass imageOnly, so only the icon changes; the early return
						// also skips setting State.
						if (imageOnly) {
							return;
						}

						EnableAnimation(true);
						Title = "Syncing";
						Tooltip = "Downloading orders from ReadyCloud...";
						break;

					case Sync.Ed:
						Image = "/ReadyShipper;component/Images/main_panel/sync-synced.png";
						if (imageOnly) {
							return;
						}

						EnableAnimation(false);
						Title = "Synced";
						Tooltip = "All orders synchronized";
						break;

					case Sync.Error:
						Image = "/ReadyShipper;component/Images/main_panel/sync-disconnected.png";
						if (imageOnly) {
							return;
						}

						EnableAnimation(false);
						Title = ". . .";
						Tooltip = "Disconnected";
						break;
				}

				State = state;
			}
			catch (Exception ex) {
				ex.Log("Unable to change icon");
			}
		}

		private void _animationTimer_Elapsed(object sender, ElapsedEventArgs e) {
			ChangeState(_animationState, true);
			// Error wraps round to Ing, and any other state steps to the next enum value, so the
			// cycle follows the declaration order of Sync.
			_animationState = _animationState == Sync.Error ? Sync.Ing : _animationState + 1;
		}

	}

}
