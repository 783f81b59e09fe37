/*
 * Holds the state of a message page: the text, its severity, the OK button's label and visibility,
 * and whether an information button is shown. Every setter stores the value and raises a change
 * notification without comparing to the old value, so assigning the same value still notifies. The
 * two commands are plain settable properties and stay null until an owner assigns them.
 */
using System.Windows.Input;
using Ixlevia.BusinessLogic;
using Ixlevia.Core;

namespace Ixlevia.ViewModel
{
    public class MessageViewModel : BaseViewModel
    {
        private string _message;

        private string _buttonText;

        /// <summary>
        /// Severity levels a message can carry, set through Status.
        /// </summary>
        public enum MessageStatus
        {
            Error, Warning, Info
        }

        private MessageStatus _status;

        private bool _showOkButton;

        /// <summary>
        /// Controls only visibility; GoToInformationCommand supplies the action behind that button.
        /// </summary>
        private bool _showInfoButton;

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;

                OnPropertyChanged();
            }
        }

        public MessageStatus Status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;

                OnPropertyChanged();
            }
        }

        public string ButtonText
        {
            get
            {
                return _buttonText;
            }

            set
            {
                _buttonText = value;

                OnPropertyChanged();
            }
        }

        public bool ShowOkButton
        {
            get
            {
                return _showOkButton;
            }

            set
            {
                _showOkButton = value;

                OnPropertyChanged();
            }
        }

        public bool ShowInfoButton
        {
            get
            {
                return _showInfoButton;
            }

            set
            {
                _showInfoButton = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// OkCommand and GoToInformationCommand are null until code outside this class assigns
        /// them.
        /// </summary>
        public ICommand OkCommand { get; set; }

        public ICommand GoToInformationCommand { get; set; }
    }
}
