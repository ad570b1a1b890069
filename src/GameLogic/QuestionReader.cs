using System.Text.Json;
using System.Text.Json.Serialization;
using Pinocchio.Models;

namespace Pinocchio.GameLogic;

public class QuestionReader : IQuestionReader
{
    /// <summary>
    /// Loads the bundled Questions.json; enum values such as the category are read as names, not
    /// numbers.
    /// </summary>
    public List<Question> ReadQuestions()
    {
        var context = "";
        // Blocks on the async package read, so the method stays synchronous for the constructor
        // that calls it.
        Task.Run(async() =>
        {
            var fileQs = await FileSystem.OpenAppPackageFileAsync("Questions.json");
            context = new StreamReader(fileQs).ReadToEnd();
        }).Wait();

        try
        {
            return JsonSerializer.Deserialize<List<Question>>(context, new JsonSerializerOptions()
            {
                Converters = {new JsonStringEnumConverter()}
            });
        }
        catch (Exception ex)
        {
            // Rethrows only the inner exception, and that is null when the JSON error has no inner
            // cause.
            throw ex.InnerException;
        }
    }
}
