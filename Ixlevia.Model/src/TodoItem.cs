/*
 * Pending action for a customer with its product, note, optional target date and linked address.
 */
using System;

namespace Ixlevia.Model
{
  public class TodoItem
  {
    public int ActionId { get; set; }

    /// <summary>
    /// Int here but a string on Address, so matching the two needs a conversion.
    /// </summary>
    public int ErpId { get; set; }

    public int CustomerNumber { get; set; }

    public string CustomerName { get; set; }
    
    public string ActionName { get; set; }

    public string ProductName { get; set; }

    public string Note { get; set; }

    public DateTime? TargetDate { get; set; }

    public Address Address { get; set; }

  }
}
