/*
 * Design-time subclass that fills the workflow list with four sample tiles. Each tile has a
 * context, a name and an icon loaded from the app package through an ms-appx URI. The base is
 * built without a navigator, so its command never navigates here.
 */
using System;
using System.Collections.Generic;
using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Windows.UI.Xaml.Media.Imaging;

namespace Ixlevia.ViewModel
{
    public class WorkflowSelectionViewModelDesignTime : WorkflowSelectionViewModel
    {
        public WorkflowSelectionViewModelDesignTime() : base()
        {
            Fill(viewModel: this);

        }

        public static void Fill(WorkflowSelectionViewModelDesignTime viewModel)
        {

            // Entries keep the order in which they are added, with Visitor List first.
            viewModel.WorkflowSelections.Add(new WorkflowSelectionModel()
            {
                Context = WorkflowSelectionContext.VisitorList,
                Name = "Visitor List",
                Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/team.png"))
            });

            viewModel.WorkflowSelections.Add(new WorkflowSelectionModel()
            {
                Context = WorkflowSelectionContext.AddressSearch,
                Name = "Address Search",
                Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/search.png"))
            });

            // Contact Details and Phone reuse the AddressSearch context, so the base command would
            // open the address search page for them as well.
            viewModel.WorkflowSelections.Add(new WorkflowSelectionModel()
            {
                Context = WorkflowSelectionContext.AddressSearch,
                Name = "Contact Details",
                Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/contact.png"))
            });

            viewModel.WorkflowSelections.Add(new WorkflowSelectionModel()
            {
                Context = WorkflowSelectionContext.AddressSearch,
                Name = "Phone",
                Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/phone_darktheme.png"))
            });
        }
    }
}
