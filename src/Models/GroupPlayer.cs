/*
 * Bundles a group's name, its player strings and a creation time, all given at construction and
 * changeable afterward.
 */
using System;
using System.Collections.Generic;

namespace Pinocchio.Models
{
    public class GroupPlayer
    {
        public string Name { get; set; }

        public List<string> Players { get; set; }

        public DateTime CreateDateTime { get; set; }

        public GroupPlayer(string name, List<string> players, DateTime createDateTime)
        {
            Name = name;
            // Stores the caller's list itself rather than a copy.
            Players = players;
            CreateDateTime = createDateTime;
        }
    }
}
