// Small working replacement of the PlayFab SDK's UUnit test runner: the base class of test cases.
namespace PlayFab.UUnit
{
    // Every public instance method without parameters whose name starts with "Test" is a test; each runs on a new instance.
    public abstract class UUnitTestCase { }
}
