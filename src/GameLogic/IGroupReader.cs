/*
 * Contract for saved player groups: list names, get players, save a group.
 */
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public interface IGroupReader
{
    public string[] Groups { get; }
    List<string> GetPlayers(string groupName);
    void AddGroups(string groupName, List<string> players);
}
