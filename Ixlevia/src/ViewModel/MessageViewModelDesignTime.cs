/*
 * Design-time subclass that fills a message view model with a sample German info text, Info status
 * and a visible OK button labelled Ok. ShowInfoButton stays false and both commands stay null.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class MessageViewModelDesignTime : MessageViewModel
    {
        public MessageViewModelDesignTime()
        {
            Fill(viewModel: this);
        }

        public static void Fill(MessageViewModelDesignTime viewModel)
        {
            viewModel.Message = "Hier ist ein Infotext...";
            viewModel.Status = MessageStatus.Info;
            viewModel.ShowOkButton = true;
            viewModel.ButtonText = "Ok";
        }
    }
}
