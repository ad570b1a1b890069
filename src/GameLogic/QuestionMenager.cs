/*
 * Reads all question packs once in the constructor and serves them by category and current
 * language. Every lookup reads the Language preference again, defaulting to en, so a language
 * change applies on the next call without reloading. The pack used is the first one matching both
 * category and language; if none matches, First throws.
 */
using Pinocchio.Enums;
using Pinocchio.Models;
using Pinocchio.Resources;

namespace Pinocchio.GameLogic;

public class QuestionMenager : IQuestionMenager
{
    private readonly IQuestionReader _questionReader;
    private readonly List<Question> _gameQuestion;

    public QuestionMenager(IQuestionReader questionReader)
    {
        _questionReader = questionReader;
        _gameQuestion = _questionReader.ReadQuestions();
    }
        
    public string GetQuestion(GameType gameType, int questionNumber)
    {
        // questionNumber is an index into the pack's list; GameSettings passes an entry of a
        // shuffled order sized by the matching count method.
        return GetQuestionsByGameTypeAndLanguageType(gameType)[questionNumber];
    }

    public string GetDemoQuestion(GameType gameType, int questionNumber)
    {
        return GetDemoQuestionsByGameTypeAndLanguageType(gameType)[questionNumber];
    }

    public int GetQuestionCount(GameType gameType)
    {
        return GetQuestionsByGameTypeAndLanguageType(gameType).Count;
    }

    public string GetCorrectAnswer(GameType gameType, int questionNumber)
    {
        return GetAnswersByGameTypeAndLanguageType(gameType)[questionNumber];
    }

    private List<string> GetQuestionsByGameTypeAndLanguageType(GameType gameType)
    {
        // Enum.Parse is case-sensitive here and throws if the stored text is not a LanguageType
        // member name.
        var language = (LanguageType)Enum.Parse(typeof(LanguageType), Preferences.Get("Language", "en"));
        return _gameQuestion.First(x => x.GameType == gameType && x.LanguageType == language).Questions;
    }

    /// <summary>
    /// Gets the count of demo question by game type
    /// </summary>
    public int GetDemoQuestionCount(GameType gameType)
    {
        return GetDemoQuestionsByGameTypeAndLanguageType(gameType).Count;
    }

    private List<string> GetDemoQuestionsByGameTypeAndLanguageType(GameType gameType)
    {
        var language = (LanguageType)Enum.Parse(typeof(LanguageType), Preferences.Get("Language", "en"));
        return _gameQuestion.First(x => x.GameType == gameType && x.LanguageType == language).DemoQuestions;
    }

    private List<string> GetAnswersByGameTypeAndLanguageType(GameType gameType)
    {
        var language = (LanguageType)Enum.Parse(typeof(LanguageType), Preferences.Get("Language", "en"));
        return _gameQuestion.First(x => x.GameType == gameType && x.LanguageType == language).Answers;
    }
}
