/*
 * Flat record of a party's name, ERP id, postal address, two phone numbers and vehicle
 * registration country code, with no identity field of its own.
 */
namespace Ixlevia.Model
{
  public class Phone
  {
    public string Name { get; set; }
    public string ErpId { get; set; }
    public string ZipCode { get; set; }
    public string Street { get; set; }
    public string City { get; set; }
    public string Country { get; set; }
    public string PhoneNumberPrimary { get; set; }
    public string PhoneNumberSecondary { get; set; }
    public string InternationVehicleRegistrationCode { get; set; }
  }
}
