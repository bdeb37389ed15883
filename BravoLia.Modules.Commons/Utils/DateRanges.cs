namespace BravoLia.Modules.Commons.Utils;

/// <summary>A half-open span [Start, End).</summary>
public record DateTimeRange(DateTime Start, DateTime End);

/// <summary>A half-open span [Start, End).</summary>
public record DateOnlyRange(DateOnly Start, DateOnly End);
