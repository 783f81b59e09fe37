/*
 * User profile with account, name, language, contact data and one privilege level, with a ToString
 * listing every field.
 */
using Ixlevia.Core.Shared;


namespace Ixlevia.Model
{
  public class UwpUser
  {
    public string AccountName { get; set; }

    public string DomainName { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Language { get; set; }

    public int AgentId { get; set; }

    public string Email { get; set; }

    public int ForeignSource { get; set; }

    /// <summary>
    /// Defaults to NONE when unset; values outside the enum print as numbers in ToString.
    /// </summary>
    public TTextPrivilegs Privileges { get; set; }

    public override string ToString()
      => $"FirstName: [{FirstName}], LastName: [{LastName}], AccountName: [{AccountName}], DomainName: [{DomainName}], " +
         $"Language: [{Language}], Email: [{Email}], AgentId: [{AgentId}], ForeignSource: [{ForeignSource}]" +
         $", Privileges: [{Privileges}]";
  }
}
