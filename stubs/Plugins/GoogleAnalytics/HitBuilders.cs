// Stand-in for the Google Analytics v4 Unity plug-in's hit builders (EventHitBuilder, TimingHitBuilder):
// fluent setters that keep their values.

public class EventHitBuilder
{
	public string Category { get; private set; }
	public string Action { get; private set; }

	public EventHitBuilder SetEventCategory(string category) { Category = category; return this; }

	public EventHitBuilder SetEventAction(string action) { Action = action; return this; }
}

public class TimingHitBuilder
{
	public string Category { get; private set; }

	public TimingHitBuilder SetTimingCategory(string category) { Category = category; return this; }
}
