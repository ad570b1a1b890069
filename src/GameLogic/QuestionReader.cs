/*
 * Loads Questions.json from the app package and deserializes it into question packs, reading enum
 * fields such as GameType from their names.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public class QuestionReader : IQuestionReader
{
    public List<Question> ReadQuestions()
    {
        var json = "";
        // The async file open runs on a pool thread and is waited on, so ReadQuestions returns its
        // result synchronously.
        Task.Run(async() =>
        {
            using var fileQs = await FileSystem.OpenAppPackageFileAsync("Questions.json");
            using var reader = new StreamReader(fileQs);
            json = reader.ReadToEnd();
        }).Wait();

        try
        {
            return JsonSerializer.Deserialize<List<Question>>(json, new JsonSerializerOptions()
            {
                Converters = {new JsonStringEnumConverter()}
            });
        }
        catch (Exception ex) when (ex.InnerException != null)
        {
            // Rethrows the inner exception where there is one; otherwise the JSON error itself
            // goes on.
            throw ex.InnerException;
        }
    }
}
