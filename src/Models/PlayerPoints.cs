/*
 * Holds one player's score for data binding, keeping display strings in step with the numbers and
 * raising PropertyChanged for each property that changes. Setting Points or RoundPoints rebuilds
 * the text properties, whose own setters raise notifications before the numeric one does.
 */
using Pinocchio.Resources;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pinocchio.Models
{
    public class PlayerPoints : INotifyPropertyChanged
    {
        private int _roundPoints;
        public string Name { get; set; }
        public int RoundPoints
        {
            get { return _roundPoints; }
            set
            {
                _roundPoints = value;
                // Only the expanded text depends on round points. For example, with Points 12 and
                // value 3 it becomes "12 " + AppRes.Points + " (+3)".
                PointsTextExpanded = Points + " " + AppRes.Points + " (+" + value + ")";
                OnPropertyChanged();
            }
        }
        private int _points;
        public int Points
        {
            get { return _points; }
            set
            {
                _points = value;
                PointsText = value + " " + AppRes.Points;
                // Uses the current RoundPoints, which is 0 until set, so a fresh player shows
                // "(+0)".
                PointsTextExpanded = value + " " + AppRes.Points + " (+" + RoundPoints + ")";
                OnPropertyChanged();
            }
        }
        private string _pointsText;
        public string PointsText
        {
            get { return _pointsText; }
            set
            {
                _pointsText = value;
                OnPropertyChanged();
            }
        }
        private string _pointsTextExpanded;
        public string PointsTextExpanded
        {
            get { return _pointsTextExpanded; }
            set
            {
                _pointsTextExpanded = value;
                OnPropertyChanged();
            }
        }
        private Microsoft.Maui.Graphics.Color _color;
        public Microsoft.Maui.Graphics.Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// ClassId and IsEnabled are auto-properties, so changing them raises no notification.
        /// </summary>
        public int ClassId { get; set; }
        public bool IsEnabled { get; set; } = true;

        public PlayerPoints(string name, int points)
        {
            Name = name;
            // Assigning through the property rather than the field builds both text strings. Color
            // keeps its default here.
            Points = points;
        }
        public PlayerPoints(string name, int points, Microsoft.Maui.Graphics.Color color, int classId, bool isEnabled = true)
        {
            Name = name;
            Points = points;
            Color = color;
            ClassId = classId;
            IsEnabled = isEnabled;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name. With no subscribers nothing is
        /// raised.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
