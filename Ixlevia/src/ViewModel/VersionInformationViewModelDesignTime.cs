/*
 * Design-time subclass that fills both version strings with date-based samples.
 */
using System;
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class VersionInformationViewModelDesignTime : VersionInformationViewModel
    {
        public VersionInformationViewModelDesignTime()
        {
            Fill(viewModel: this);
        }

        public static void Fill(VersionInformationViewModelDesignTime viewModel)
        {
            // The client version becomes "0.0." followed by today's date as yyyyMMdd, so the
            // sample changes daily.
            viewModel.ClientVersion = string.Format(format: "0.0.{0}", arg0: DateTime.Now.ToString(format: "yyyyMMdd"));
            // The server version uses the date three days ahead, so the two samples always differ.
            viewModel.ServerVersion = string.Format(format: "0.0.{0}", arg0: DateTime.Now.AddDays(value: 3).ToString(format: "yyyyMMdd"));
        }
    }
}
