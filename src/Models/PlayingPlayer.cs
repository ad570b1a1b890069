/*
 * Pairs two integers, Answering and Storyteller, set together by the constructor and writable
 * afterward.
 */
namespace Pinocchio.Models
{
    public class PlayingPlayer
    {
        public int Answering { get; set; }

        public int Storyteller { get; set; }

        public PlayingPlayer(int answering, int storyteller)
        {
            Answering = answering;
            Storyteller = storyteller;
        }
    }
}
