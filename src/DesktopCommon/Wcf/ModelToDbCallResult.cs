/*
 * Carries the outcome of an activation call; ApplicationReportedInvalidUri is true only when the
 * application was running but the call failed.
 */
namespace Desktop.Common.Wcf {
	public class ModelToDbCallResult {
		public int ProcessId { get; set; }
		public string ErrMsg { get; set; }
		public bool IsSuccessful { get; set; }
		public bool ApplicationNotRunning { get; set; }
		public bool ApplicationReportedInvalidUri => !ApplicationNotRunning && !IsSuccessful;
	}
}
