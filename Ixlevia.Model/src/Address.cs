namespace Ixlevia.Model
{
  public enum AddressType
  {
    /// <summary>
    /// Adresse in der Suche gefunden
    /// </summary>
    SearchedAddress,

    /// <summary>
    /// Adresse gehört zu einer Besuchsliste
    /// </summary>
    VisitListAddress,

    /// <summary>
    /// Adresse gehört zu einer Todo-Aktion
    /// </summary>
    TodoList,
  }

  public class Address
  {
    /// <summary>
    /// Numeric key of the address, separate from the string ErpId and CustomerId.
    /// </summary>
    public int AdressId { get; set; }

    public string Name { get; set; }

    public string ErpId { get; set; }

    public string CustomerId { get; set; }

    public string ZipCode { get; set; }

    public string Location { get; set; }

    public string PhoneNumberPrimary { get; set; }

    public string PhoneNumberSecondary { get; set; }

    public string Email { get; set; }

    public string Classification { get; set; }

    /// <summary>
    /// Defaults to SearchedAddress, the first member, when never set.
    /// </summary>
    public AddressType Type { get; set; }

    public string Note { get; set; }
  }
}
