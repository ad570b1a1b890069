/*
 * Holds the state of one game: players and scores, the seats for this turn, the current category,
 * and a shuffled question order per category with a cursor into each. InitGameSettings must run
 * first, because it builds the order and cursor dictionaries and the seat pairing list.
 * InitGameType then picks the first category and seats the first pair. NextRound advances Round
 * and the played category's cursor and picks a category again. It does not move the seats, so
 * AssignPlayersForNextRound has to follow it. When a cursor reaches the end of its order, that
 * order is reshuffled.
 */
using Pinocchio.Enums;
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public class GameSettings
{
    private readonly IRoundGenerator _roundGenerator;
    private readonly IQuestionMenager _questionMenager;

    /// <summary>
    /// One pair of player indexes per seat, read at Round modulo PlayerCount.
    /// </summary>
    private List<PlayingPlayer> _playersOrder;
    /// <summary>
    /// Shuffled question indexes per category; QuestionNumber holds the cursor into each list.
    /// </summary>
    private Dictionary<GameType, List<int>> _questionsOrder;
    
    public bool IsDemo { get; private set; }
    public bool IsRandomOrder { get; private set; }
    public bool IsCountPoint { get; private set; }
    public bool IsChangingQuestion { get; private set; }
    public int? TimeforReadAnswer { get; private set; }
    public int PlayerCount { get; private set; }
    public int Round { get; private set; }
    public Dictionary<GameType, int> QuestionNumber { get; private set; }
    public GameType GameType { get; private set; }
    public List<GameType> SelectedGameTypes { get; private set; }
    public List<string> Players { get; private set; }
    public List<PlayerPoints> PlayersPoints { get; private set; }
    public int AnsweringPlayer { get; private set; }
    public int StorytellerPlayer { get; private set; }
    public bool IsNextStorytellerPlayer { get; set; }
    public string LastAnswer { get; set; }
    /// <summary>
    /// UpdateScore adds this to the storyteller's points as it stands, so its sign decides whether
    /// it raises or lowers them.
    /// </summary>
    public int MinusPointsForTime { get; set; }

    public GameSettings(IRoundGenerator roundGenerator, IQuestionMenager questionMenager)
    {
        _roundGenerator = roundGenerator;
        _questionMenager = questionMenager;
    }
    
    public void InitGameSettings(List<string> players, bool isRandomOrder, bool isCountPoint, bool isChangingQuestion, int? timeforReadAnswer)
    {
        // Runs first so the dictionaries exist. Its Demo entry is sized by the current GameType,
        // which before InitGameType is the previous game's or General.
        GenerateQuestionOrderForEachGameType();
        IsNextStorytellerPlayer=false;
        PlayersPoints = new List<PlayerPoints>();
        Players = new List<string>();
        // The names are copied, so later edits to the caller's list do not reach Players.
        foreach (string player in players)
        {
            PlayersPoints.Add(new PlayerPoints(player,0));
            Players.Add(player);
        }

        PlayerCount = Players.Count;
        IsRandomOrder = isRandomOrder;
        IsCountPoint = isCountPoint;
        IsChangingQuestion = isChangingQuestion;
        TimeforReadAnswer = timeforReadAnswer;
            
        // The random branch also resets Round to 0. The other branch pairs player i with i+1 and
        // wraps the last player to 0.
        if (IsRandomOrder)
        {
            GeneratePlayerOrderList();
        }
        else
        {
            _playersOrder = _roundGenerator.NoGeneratePlayerOrderList(PlayerCount);
        }
    }
    
    public void InitGameType(List<GameType> gameTypes, bool isDemo = false)
    {
        SelectedGameTypes = gameTypes;
        IsDemo = isDemo;
        Round = 0;
        // The category is picked before the demo order is sized, because the demo count depends on
        // GameType.
        RandomizeTypesForNextRound();
        if (IsDemo)
        {
            // The demo order is sized here for the category being played, which is known only now.
            _questionsOrder[GameType.Demo] = _roundGenerator.GenerateQuestionOrder(_questionMenager.GetDemoQuestionCount(GameType));
            QuestionNumber[GameType.Demo] = 0;
        }
        AssignPlayersForNextRound();
    }

    /// <summary>
    /// With a single category the choice is fixed. An empty SelectedGameTypes makes First throw
    /// InvalidOperationException.
    /// </summary>
    private void RandomizeTypesForNextRound()
    {
        if (SelectedGameTypes.Count > 1)
        {
            var rand = new Random();
            GameType = SelectedGameTypes[rand.Next(0, SelectedGameTypes.Count)];
        }
        else
        {
            GameType = SelectedGameTypes.First();
        }
    }

    /// <summary>
    /// Advances the cursor of the category just played, before a new one is picked. In demo mode
    /// only the shared Demo cursor moves.
    /// </summary>
    public void NextRound()
    {
        Round++;
        if (IsDemo)
        {
            QuestionNumber[GameType.Demo]++;
        }
        else
        {
            QuestionNumber[GameType]++;
        }
        RandomizeTypesForNextRound();
    }

    public void AssignPlayersForNextRound()
    {
        // Example: with 3 players, Round 4 reads entry 1.
        var players = _playersOrder[Round % PlayerCount];
        AnsweringPlayer = players.Answering;
        StorytellerPlayer = players.Storyteller;
    }
        
    //set on 0 points for each score
    public void ClearRoundPoints()
    {
        PlayersPoints.ForEach(x=>x.RoundPoints=0);
    }

    public void GeneratePlayerOrderList()
    {
        if (IsRandomOrder)
        {
            _playersOrder = _roundGenerator.GeneratePlayerOrderList(PlayerCount);
        }

        Round = 0;
    }

    /// <summary>
    /// True whenever Round is a multiple of PlayerCount, including Round 0; with 3 players that is
    /// rounds 0, 3 and 6.
    /// </summary>
    public bool LastRound()
    {
        return Round%PlayerCount == 0;
    }

    /// <summary>
    /// players holds indexes into Players, and each listed player gets one point. The storyteller
    /// gets PlayerCount − 2 − listed count + MinusPointsForTime, floored at 0. Example: 5 players
    /// with 1 listed give 2 points; with 3 listed they give 0.
    /// </summary>
    public void UpdateScore(List<int> players)
    {
        var points = PlayerCount - 2 - players.Count + MinusPointsForTime;
        var storytellerPlayer = PlayersPoints.First(x => x.Name.Equals(Players[StorytellerPlayer]));
        storytellerPlayer.Points += points > 0 ? points : 0;
        storytellerPlayer.RoundPoints += points > 0 ? points : 0;
        PlayersPoints.Where(x => players.Any(y => Players[y].Equals(x.Name))).ToList().ForEach(z => z.Points++);
        PlayersPoints.Where(x => players.Any(y => Players[y].Equals(x.Name))).ToList().ForEach(z => z.RoundPoints++);
    }

    /// <summary>
    /// Reshuffling when the cursor equals the list length keeps the index in range. After all 20
    /// questions of a 20-question category, the cursor returns to 0 under a fresh order. Demo mode
    /// uses one order and cursor keyed by Demo, but reads questions of the current category.
    /// </summary>
    public string GetQuestion()
    {
        if (IsDemo)
        {
            if (QuestionNumber[GameType.Demo] == _questionsOrder[GameType.Demo].Count)
            {
                var questionCount = _questionMenager.GetDemoQuestionCount(GameType);
                _questionsOrder[GameType.Demo] = _roundGenerator.GenerateQuestionOrder(questionCount);
                QuestionNumber[GameType.Demo] = 0;
            }
            return _questionMenager.GetDemoQuestion(GameType, _questionsOrder[GameType.Demo][QuestionNumber[GameType.Demo]]);
        }

        if (QuestionNumber[GameType] == _questionsOrder[GameType].Count)
        {
            var questionCount = _questionMenager.GetQuestionCount(GameType);
            _questionsOrder[GameType] = _roundGenerator.GenerateQuestionOrder(questionCount);
            QuestionNumber[GameType] = 0;
        }
        
        return _questionMenager.GetQuestion(GameType, _questionsOrder[GameType][QuestionNumber[GameType]]);
    }

    /// <summary>
    /// Skips the current question by moving the cursor; GetQuestion handles running past the end.
    /// </summary>
    public string ChangeQuestion()
    {
        if (IsDemo)
        {
            QuestionNumber[GameType.Demo]++;
        }
        else
        {
            QuestionNumber[GameType]++;
        }
        return GetQuestion();
    }

    private void GenerateQuestionOrderForEachGameType()
    {
        QuestionNumber = new Dictionary<GameType, int>();
        _questionsOrder = new Dictionary<GameType, List<int>>();
        var gameTypes = Enum.GetValues(typeof(GameType));
        foreach (GameType gameType in gameTypes)
        {
            QuestionNumber[gameType] = 0;
            if (gameType != GameType.Demo)
            {
                var questionCount = _questionMenager.GetQuestionCount(gameType);
                _questionsOrder[gameType] = _roundGenerator.GenerateQuestionOrder(questionCount);
            }
            else
            {
                // The demo order is sized again by InitGameType once the demo category is known.
                _questionsOrder[gameType] = _roundGenerator.GenerateQuestionOrder(_questionMenager.GetDemoQuestionCount(GameType));
            }
        }
    }

    /// <summary>
    /// Only GeneralKnowledge has answers; other categories get null. It uses the same index as
    /// GetQuestion, so it must be read before the cursor moves.
    /// </summary>
    public string GetCorrectAnswer()
    {
        if (GameType == GameType.GeneralKnowledge)
        {
            if (IsDemo)
            {
                return _questionMenager.GetCorrectAnswer(GameType, _questionsOrder[GameType.Demo][QuestionNumber[GameType.Demo]]);
            }

            return _questionMenager.GetCorrectAnswer(GameType, _questionsOrder[GameType][QuestionNumber[GameType]]);
        }

        return null;
    }
}
