/*
 * Supplies every question pack, for all categories and languages.
 */
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public interface IQuestionReader
{
    List<Question> ReadQuestions();
}
