/*
 * Field model for a duration value, listing the units a user may choose from.
 */
using ElviRa.Web.Persistence.ColumnMapping;
using System.Collections.Generic;

namespace ElviRa.Web.Models.UI;

[ColumnMappingDataSource(typeof(DurationColumnMappingDataSource))]
public class DurationViewModel : IField
{
  public string Name { get; set; }

  public string Description { get; set; }

  public string Label { get; set; }

  public Duration Value { get; set; }

  /// <summary>
  /// Any Duration object counts as a value; only null does not.
  /// </summary>
  public bool HasValue => Value != null;

  public string FieldType { get; set; }

  public bool IsEditable { get; set; }

  public bool IsVisible { get; set; }

  public bool IsImportant { get; set; }

  public bool IsRequired { get; set; }

  public IEnumerable<DurationUnitViewModel> ValidUnits { get; set; }
}
