namespace VelleNor.Configuration
{
	/// <summary>
	///     Indicates the status of a test connection task.
	/// </summary>
	public enum TestStatus
	{
		/// <summary>
		///     The task is currently in execution.
		/// </summary>
		InProgress = 0, 

		/// <summary>
		///     The task has been successfully completed.
		/// </summary>
		Succeeded = 1,

		/// <summary>
		///     The task has failed.
		/// </summary>
		Failed = 2,
		
		/// <summary>
		///     The task has been skipped.
		/// </summary>
		Skipped = 3,
		
		/// <summary>
		///     The task has been cancelled.
		/// </summary>
		Cancelled = 4
	}

	/// <summary>
	///     Objects implementing this interface provide notifications to observers interested in test connection events.
	/// </summary>
	internal interface ITestObserver
	{
		/// <summary>
		///     Called to notify that the test has started.
		/// </summary>
		void TestStarted();

		/// <summary>
		///     Called to notify that the test has been completed.
		/// </summary>
		/// <param name="status">The completion status of the test task.</param>
		void TestCompleted(TestStatus status);
	}
}
