// Stand-in for the address-search server: the service's rules over the data file beside it; registrations and finished to-dos live in memory.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ixlevia.AddressSearch.Uwp.IxleviaService;
using Ixlevia.Core.Shared;
using Ixlevia.Model;

namespace AddressSearchServiceStandIn
{
    public class AddressSearchService : IAddressSearchService
    {
        private readonly Data _data;

        private AddressSearchService(Data data) => _data = data;

        public static AddressSearchService Load(string file)
            => new AddressSearchService(JsonSerializer.Deserialize<Data>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } }));

        public async Task<string> GetVersionAsync() => _data.Version;

        public async Task<AuthenticationToken.LoginResult> CheckLoginAsync(AuthenticationToken token)
        {
            Employee employee = EmployeeOf(token);
            lock (_data)
            {
                if (employee == null || !employee.Devices.Contains(token.Ashwid))
                    return AuthenticationToken.LoginResult.NotFound;
            }
            switch (employee.Privilege)
            {
                case TTextPrivilegs.keineBerechtigungen: return AuthenticationToken.LoginResult.FoundButNoRights;
                case TTextPrivilegs.BerechtigungEntzogen: return AuthenticationToken.LoginResult.FoundButRightsRemoved;
                default: return AuthenticationToken.LoginResult.Ok;
            }
        }

        public async Task<AuthenticationToken.RegisterResult> RegisterAsync(AuthenticationToken token)
        {
            Employee employee = EmployeeOf(token);
            if (employee == null)
                return AuthenticationToken.RegisterResult.Failed;
            lock (_data)
            {
                if (employee.Devices.Contains(token.Ashwid))
                    return AuthenticationToken.RegisterResult.AlreadyRegistered;
                employee.Devices.Add(token.Ashwid);
            }
            return AuthenticationToken.RegisterResult.Ok;
        }

        public async Task<UwpUser> GetUserAsync(AuthenticationToken token)
        {
            Employee employee = EmployeeOf(token);
            return employee == null ? null : new UwpUser
            {
                Email = employee.Email,
                FirstName = employee.FirstName,
                LastName = employee.LastName,
                Language = employee.Language,
                AgentId = employee.AgentId,
                Privileges = employee.Privilege,
            };
        }

        /// <summary>Addresses in which each non-empty text of the filter is contained, ignoring case.</summary>
        public async Task<ObservableCollection<Address>> GetAddressAsync(AuthenticationToken token, Address filter)
        {
            var criteria = typeof(Address).GetProperties().Where(p => p.PropertyType == typeof(string))
                .Select(p => (Property: p, Text: filter == null ? null : (string)p.GetValue(filter)))
                .Where(c => !string.IsNullOrEmpty(c.Text)).ToList();
            return new ObservableCollection<Address>(_data.Customers.Select(c => c.ToAddress())
                .Where(a => criteria.All(c => ((string)c.Property.GetValue(a))?.Contains(c.Text, StringComparison.OrdinalIgnoreCase) == true)));
        }

        public async Task<ObservableCollection<ContactPerson>> GetContactPersonsAsync(AuthenticationToken token, Address filter)
            => new ObservableCollection<ContactPerson>(CustomerOf(filter).ContactPersons);

        public async Task<ObservableCollection<Discount>> GetDiscountsAsync(AuthenticationToken token, Address address)
            => new ObservableCollection<Discount>(CustomerOf(address).Discounts);

        public async Task<ObservableCollection<VisitList>> GetVisitListsAsync(AuthenticationToken token)
            => new ObservableCollection<VisitList>(_data.VisitLists.Where(v => v.AgentId == token.AgentId).Select(v =>
            {
                var visitList = new VisitList(v.Id) { Date = v.Date, EmployeeId = v.AgentId, Note = v.Note };
                visitList.Visits.AddRange(v.Customers.Select(id => new Visit { Address = _data.Customers.First(c => c.Id == id).ToAddress() }));
                return visitList;
            }));

        public async Task<ObservableCollection<TodoItem>> GetTodoItemsAsync(AuthenticationToken token)
        {
            lock (_data)
            {
                return new ObservableCollection<TodoItem>(_data.Todos.Where(t => t.AgentId == token.AgentId && !t.Done).Select(t =>
                {
                    Customer customer = _data.Customers.FirstOrDefault(c => c.Id == t.CustomerId);
                    return new TodoItem
                    {
                        ActionId = t.ActionId,
                        ErpId = customer == null ? 0 : int.Parse(customer.ErpId),
                        CustomerNumber = customer?.Id ?? 0,
                        CustomerName = customer?.Name,
                        ActionName = t.ActionName,
                        ProductName = t.ProductName,
                        Note = t.Note,
                        TargetDate = t.TargetDate,
                        Address = customer?.ToAddress(),
                    };
                }));
            }
        }

        public async Task SetTodoItemToDoneAsync(AuthenticationToken token, TodoItem item)
        {
            lock (_data)
                _data.Todos.First(t => t.ActionId == item.ActionId).Done = true;
        }

        public async Task<ObservableCollection<Phone>> GetPhonesAsync(AuthenticationToken token)
            => new ObservableCollection<Phone>(_data.Customers.Where(c => c.PhonePrimary != null || c.PhoneSecondary != null).Select(c => new Phone
            {
                Name = c.Name,
                ErpId = c.ErpId,
                ZipCode = c.ZipCode,
                Street = c.Street,
                City = c.City,
                Country = c.Country,
                PhoneNumberPrimary = c.PhonePrimary,
                PhoneNumberSecondary = c.PhoneSecondary,
                InternationVehicleRegistrationCode = c.CountryCode,
            }));

        public Task<string> DoItLikeABossAsync(AuthenticationToken token) => throw new NotSupportedException("The client does not call DoItLikeABoss.");

        private Employee EmployeeOf(AuthenticationToken token)
            => _data.Employees.FirstOrDefault(e => string.Equals(e.Email, token?.User?.Email, StringComparison.OrdinalIgnoreCase));

        private Customer CustomerOf(Address address) => _data.Customers.First(c => c.Id == address.AdressId);

        private sealed class Data
        {
            public string Version { get; set; }
            public List<Employee> Employees { get; set; }
            public List<Customer> Customers { get; set; }
            public List<VisitListEntry> VisitLists { get; set; }
            public List<TodoEntry> Todos { get; set; }
        }

        private sealed class Employee
        {
            public string Email { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Language { get; set; }
            public int AgentId { get; set; }
            public TTextPrivilegs Privilege { get; set; }
            public List<string> Devices { get; set; } = new List<string>();
        }

        private sealed class Customer
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string ErpId { get; set; }
            public string ZipCode { get; set; }
            public string Street { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
            public string CountryCode { get; set; }
            public string PhonePrimary { get; set; }
            public string PhoneSecondary { get; set; }
            public string Email { get; set; }
            public string Classification { get; set; }
            public string Note { get; set; }
            public List<ContactPerson> ContactPersons { get; set; } = new List<ContactPerson>();
            public List<Discount> Discounts { get; set; } = new List<Discount>();

            public Address ToAddress() => new Address
            {
                AdressId = Id,
                Name = Name,
                ErpId = ErpId,
                CustomerId = Id.ToString(),
                ZipCode = ZipCode,
                Location = $"{Street}, {City}, {Country}",
                PhoneNumberPrimary = PhonePrimary,
                PhoneNumberSecondary = PhoneSecondary,
                Email = Email,
                Classification = Classification,
                Note = Note,
            };
        }

        private sealed class VisitListEntry
        {
            public int Id { get; set; }
            public int AgentId { get; set; }
            public DateTime Date { get; set; }
            public string Note { get; set; }
            public List<int> Customers { get; set; }
        }

        private sealed class TodoEntry
        {
            public int ActionId { get; set; }
            public int AgentId { get; set; }
            public int? CustomerId { get; set; }
            public string ActionName { get; set; }
            public string ProductName { get; set; }
            public string Note { get; set; }
            public DateTime? TargetDate { get; set; }
            public bool Done { get; set; }
        }
    }
}
