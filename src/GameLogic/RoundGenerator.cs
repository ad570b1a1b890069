/*
 * Produces player pairings and shuffled index orders, sharing one Random across calls. Each
 * pairing list has one entry per player and pairs each player with the next one in a cycle, so
 * every player appears once in each position.
 */
using Pinocchio.Models;

namespace Pinocchio.GameLogic;
    
public class RoundGenerator : IRoundGenerator
{
    private readonly Random rnd = new();
    public List<PlayingPlayer> GeneratePlayerOrderList(int playerCount)
    {
        var returnModel = new List<PlayingPlayer>();
        var random = GeneareRandomList(playerCount);
        for (int i=0;i<playerCount;i++)
        {
            if (i<playerCount-1)
            {
                returnModel.Add(new PlayingPlayer(random[i], random[i + 1]));
            }
            else
            {
                // The last entry wraps to the first. Example: the shuffled order [2,0,1] gives
                // (2,0), (0,1) and (1,2); with one player, the pair is that player twice.
                returnModel.Add(new PlayingPlayer(random[i], random[0]));
            }
        }

        return returnModel;
    }

    public List<PlayingPlayer> NoGeneratePlayerOrderList(int playerCount)
    {
        var returnModel = new List<PlayingPlayer>();
        for (int i=0;i<playerCount;i++)
        {
            if (i<playerCount-1)
            {
                returnModel.Add(new PlayingPlayer(i, i + 1));
            }
            else
            {
                returnModel.Add(new PlayingPlayer(i, 0));
            }
        }

        return returnModel;
    }
        
    private int[] GeneareRandomList(int count)
    {
        var randomOrder = new List<int>();
        // Sorting 0..count-1 by random keys yields a permutation.
        randomOrder.AddRange(Enumerable.Range(0,count).OrderBy(i=>rnd.Next()));
        return randomOrder.ToArray();
    }
        
    public List<int> GenerateQuestionOrder(int count)
    {
        // Same shuffle as above; a count of 0 gives an empty list.
        return Enumerable.Range(0, count).OrderBy(x => rnd.Next()).ToList();
    }
}
