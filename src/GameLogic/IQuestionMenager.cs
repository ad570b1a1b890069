/*
 * Looks up questions, demo questions and answers by category and index; the counts size the
 * shuffled orders.
 */
using Pinocchio.Enums;

namespace Pinocchio.GameLogic;

public interface IQuestionMenager
{ 
    string GetQuestion(GameType gameType, int questionNumber);
    string GetDemoQuestion(GameType gameType, int questionNumber);
    int GetQuestionCount(GameType gameType);
    string GetCorrectAnswer(GameType gameType, int questionNumber);
    int GetDemoQuestionCount(GameType gameType);
}
