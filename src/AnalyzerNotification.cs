using System.Collections.Generic;

// Ids of the clues whose analysis has finished; the one instance exists from the start.
public class AnalyzerNotification
{
	public static readonly AnalyzerNotification instance = new AnalyzerNotification();

	public List<string> completed_clues = new List<string>();
}
