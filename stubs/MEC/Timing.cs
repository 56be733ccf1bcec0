// Stand-in for More Effective Coroutines (MEC): the scripts only import the namespace (`using MEC;`)
// and call none of its members, so only its main type is here.
namespace MEC
{
    public class Timing
    {
    }
}
