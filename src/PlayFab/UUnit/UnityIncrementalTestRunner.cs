using PlayFab.UUnit;
using UnityEngine;

namespace PlayFab.UUnit
{
	/// <summary>
	/// This is a Unity implementation of the incremental test-runner, and an example of how to use it
	/// </summary>
	public class UnityIncrementalTestRunner : MonoBehaviour
	{
		/// <summary>
		/// The suite is built in a field initializer, so it exists before Start fills it.
		/// </summary>
		private UUnitTestSuite suite = new UUnitTestSuite();

		public UnityIncrementalTestRunner()
		{
		}

		public void Start()
		{
			suite.FindAndAddAllTestCases(typeof(UUnitTestCase));
		}

		public void Update()
		{
			// RunOneTest returns true once the suite is done, which spreads the tests one per
			// frame.
			if (suite.RunOneTest())
			{
				var results = suite.GetResults();
				Debug.Log(results.Summary());
				// Destroying the runner stops Update, so the summary is logged once.
				Destroy(gameObject);
			}
		}
	}
}
