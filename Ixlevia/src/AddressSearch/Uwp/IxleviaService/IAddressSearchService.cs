namespace Ixlevia.AddressSearch.Uwp.IxleviaService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="IxleviaService.IAddressSearchService")]
    public interface IAddressSearchService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/DoItLikeABoss", ReplyAction="http://tempuri.org/IAddressSearchService/DoItLikeABossResponse")]
        System.Threading.Tasks.Task<string> DoItLikeABossAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetAddress", ReplyAction="http://tempuri.org/IAddressSearchService/GetAddressResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Ixlevia.Model.Address>> GetAddressAsync(Ixlevia.Model.AuthenticationToken token, Ixlevia.Model.Address filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetContactPersons", ReplyAction="http://tempuri.org/IAddressSearchService/GetContactPersonsResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Ixlevia.Model.ContactPerson>> GetContactPersonsAsync(Ixlevia.Model.AuthenticationToken token, Ixlevia.Model.Address filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetDiscounts", ReplyAction="http://tempuri.org/IAddressSearchService/GetDiscountsResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Ixlevia.Model.Discount>> GetDiscountsAsync(Ixlevia.Model.AuthenticationToken token, Ixlevia.Model.Address address);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/CheckLogin", ReplyAction="http://tempuri.org/IAddressSearchService/CheckLoginResponse")]
        System.Threading.Tasks.Task<Ixlevia.Model.AuthenticationToken.LoginResult> CheckLoginAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/Register", ReplyAction="http://tempuri.org/IAddressSearchService/RegisterResponse")]
        System.Threading.Tasks.Task<Ixlevia.Model.AuthenticationToken.RegisterResult> RegisterAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetUser", ReplyAction="http://tempuri.org/IAddressSearchService/GetUserResponse")]
        System.Threading.Tasks.Task<Ixlevia.Model.UwpUser> GetUserAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetVisitLists", ReplyAction="http://tempuri.org/IAddressSearchService/GetVisitListsResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Ixlevia.Model.VisitList>> GetVisitListsAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetTodoItems", ReplyAction="http://tempuri.org/IAddressSearchService/GetTodoItemsResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Ixlevia.Model.TodoItem>> GetTodoItemsAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/SetTodoItemToDone", ReplyAction="http://tempuri.org/IAddressSearchService/SetTodoItemToDoneResponse")]
        System.Threading.Tasks.Task SetTodoItemToDoneAsync(Ixlevia.Model.AuthenticationToken token, Ixlevia.Model.TodoItem item);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetPhones", ReplyAction="http://tempuri.org/IAddressSearchService/GetPhonesResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Ixlevia.Model.Phone>> GetPhonesAsync(Ixlevia.Model.AuthenticationToken token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressSearchService/GetVersion", ReplyAction="http://tempuri.org/IAddressSearchService/GetVersionResponse")]
        System.Threading.Tasks.Task<string> GetVersionAsync();
    }
}
