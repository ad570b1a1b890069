/*
 * Holds question, answer and demo-question lists with separate counts, tagged by game and language
 * type.
 */
using Pinocchio.Enums;
using System.Collections.Generic;

namespace Pinocchio.Models
{
    public class Question
    {
        public GameType GameType { get; set; }

        public LanguageType LanguageType { get; set; }

        public List<string> Questions { get; set; }

        public List<string> Answers { get; set; }

        public int Count { get; set; }

        public List<string> DemoQuestions { get; set; }

        public int DomoCount { get; set; }

        /// <summary>
        /// Lists start null and counts at zero; nothing ties Count or DomoCount to list lengths.
        /// </summary>
        public Question()
        {
        }
    }
}
