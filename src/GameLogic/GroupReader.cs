/*
 * Keeps up to five saved player groups in Groups.json under the app data folder. It loads them
 * once in the constructor and rewrites the whole file after each AddGroups. Groups lists the names
 * newest first.
 */
using System.Text.Json;
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public class GroupReader : IGroupReader
{
    public List<GroupPlayer> PlayersGroups { get; set; }
    public string[] Groups => PlayersGroups.OrderByDescending(x => x.CreateDateTime).Select(x => x.Name).ToArray();

    public GroupReader()
    {
        ReadGroups();
    }

    private void ReadGroups()
    {
        var fullPath = Path.Combine(FileSystem.AppDataDirectory, "Groups.json");
        
        if (File.Exists(fullPath))
        {
            var reader = new StreamReader(fullPath);
            var json = reader.ReadToEnd();
            reader.Dispose();
        
            PlayersGroups = JsonSerializer.Deserialize<List<GroupPlayer>>(json)!;
        }
        else
        {
            PlayersGroups = new List<GroupPlayer>();
        }
    }

    public void AddGroups(string groupName, List<string> players)
    {
        // Saving under an existing name replaces that group with a fresh timestamp, so it moves to
        // the front of Groups.
        if (PlayersGroups.Any(x => x.Name == groupName))
        {
            PlayersGroups.Remove(PlayersGroups.First(x => x.Name == groupName));
        }

        PlayersGroups.Add(new GroupPlayer(groupName, players, DateTime.UtcNow));
        
        // One group is dropped per call, the one with the earliest CreateDateTime, which holds the
        // count at five.
        if (PlayersGroups.Count >5)
        {
            var oldestGroup = PlayersGroups.OrderByDescending(x => x.CreateDateTime).Last();
            PlayersGroups.Remove(oldestGroup);
        }
        
        UpdateGroupsJson();
    }

    private void UpdateGroupsJson()
    {
        var writer = new StreamWriter(Path.Combine(FileSystem.AppDataDirectory, "Groups.json"));
        writer.WriteLine(JsonSerializer.Serialize(PlayersGroups));
        writer.Dispose();
    }

    public List<string> GetPlayers(string groupName)
    {
        // The name must exist, or First throws InvalidOperationException.
        return PlayersGroups.First(x=>x.Name.Equals(groupName)).Players;
    }
}
