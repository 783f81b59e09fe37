namespace Ixlevia.Model
{
  /// <summary>
  /// Where an employee record comes from; stored as its number in UwpUser.ForeignSource.
  /// </summary>
  public enum EmployeeSource
  {
    Ixlevia,
  }
}
