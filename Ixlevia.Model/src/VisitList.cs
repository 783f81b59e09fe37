/*
 * Serializable visit list for an employee and date whose Visits collection is created on first
 * read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixlevia.Model
{
  [DataContract]
  public class VisitList
  {
    private List<Visit> _visits = null;

    [DataMember]
    public int Id { get; set; }

    [DataMember]
    public int EmployeeId { get; set; }

    [DataMember]
    public string Note { get; set; }

    [DataMember]
    public DateTime Date { get; set; }

    /// <summary>
    /// Get-only; the null check recreates the list when deserialization skips constructors and
    /// field initializers.
    /// </summary>
    [DataMember]
    public List<Visit> Visits => _visits ?? (_visits = new List<Visit>());

    /// <summary>
    /// Only constructor, so callers must supply an id.
    /// </summary>
    public VisitList(int id) => Id = id;
  }
}
