/*
 * Builds per-seat player pairings and shuffled question index orders.
 */
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public interface IRoundGenerator
{
    List<PlayingPlayer> GeneratePlayerOrderList(int playerCount);
    List<PlayingPlayer> NoGeneratePlayerOrderList(int playerCount);
    List<int> GenerateQuestionOrder(int count);
}
