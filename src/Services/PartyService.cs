/*
 * Hands out party challenges in a shuffled order without repeats. Each challenge's title and
 * description come from the same line index of two CRLF-separated resource strings.
 */
namespace Pinocchio.Services;

using Pinocchio.Resources;
using System.Linq;

public class PartyService
{
    private readonly Random _rnd;
    private int _nextIndex;
    private int[] _order;

    public PartyService()
    {
        _rnd = new Random();
        GenerateOrder();
    }

    public void GenerateOrder()
    {
        _nextIndex = 0;
        _order = GeneareRandomList(21);
    }

    private int[] GeneareRandomList(int count)
    {
        var list = new List<int>();
        // Sorting 0..count-1 by random keys shuffles the indices.
        list.AddRange(Enumerable.Range(0, count).OrderBy(i => _rnd.Next()));
        return list.ToArray();
    }

    public (string title, string desc) ReturnChallenge()
    {
        // Once all 21 indices are used, a new shuffle starts, so a challenge can repeat only in a
        // later round.
        if (_nextIndex == _order.Length)
            GenerateOrder();

        var index = _order[_nextIndex++];

        // Both resources need at least 21 lines, or the indexing below throws.
        var titles = AppRes.Party_challenges_name.Split("\r\n");
        var dscr = AppRes.Party_challenges_description.Split("\r\n");

        return (titles[index], dscr[index]);
    }
}
