/*
 * Plain contact record keyed by an integer Id, holding name, phones, email and department; it has
 * no behaviour.
 */
namespace Ixlevia.Model
{
  public class ContactPerson
  {
    public int Id { get; set; }
    public string Name { get; set; }
    public string PhoneNumberPrimary { get; set; }
    public string PhoneNumberSecondary { get; set; }
    public string Email { get; set; }
    public string Department { get; set; }
  }
}
