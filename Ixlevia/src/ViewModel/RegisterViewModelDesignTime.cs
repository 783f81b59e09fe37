/*
 * Design-time subclass that builds the register view model without a frame, so its command would
 * not navigate. It gives the model a sample token holding a sample user and a fixed Ashwid.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class RegisterViewModelDesignTime : RegisterViewModel
    {
        public RegisterViewModelDesignTime()
            : base(frame:null)
        {
            Fill(viewModel: this);

        }

        public static void Fill(RegisterViewModelDesignTime viewModel)
        {
            // Email is left null; only Token is filled.
            AuthenticationToken token = new AuthenticationToken();

            UwpUser user = new UwpUser();
            user.AccountName = "foobar account";
            user.DomainName = "foobar domain name";
            user.FirstName = "foo";
            user.LastName = "bar";

            // Test ashwid
            token.Ashwid = @"00-00-00-00-00-00-00-00-00-00-00-00-00-00-00-00";

            token.User = user;

            viewModel.Token = token;
        }
    }
}
