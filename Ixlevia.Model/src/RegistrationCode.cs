/*
 * Lookup row linking a vehicle registration code to an ISO code and country name.
 */
namespace Ixlevia.Model
{
  public class RegistrationCode
  {
    public int Id { get; set; }
    public string InternationVehicleRegistrationCode { get; set; }
    public string IsoCode { get; set; }
    public string Country { get; set; }
  }
}
