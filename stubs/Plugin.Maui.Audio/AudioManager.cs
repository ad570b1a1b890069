// Stand-in for Plugin.Maui.Audio (not served here). It stands in for the phone's speaker: playing a
// sound writes one line to standard output, e.g. "[sound] button.wav volume 0.5".
namespace Plugin.Maui.Audio;

public interface IAudioManager
{
    IAudioPlayer CreatePlayer(Stream audioStream);
}

public interface IAudioPlayer
{
    double Volume { get; set; }
    bool IsPlaying { get; }
    void Play();
    void Stop();
}

public class AudioManager : IAudioManager
{
    public static IAudioManager Current { get; } = new AudioManager();

    public IAudioPlayer CreatePlayer(Stream audioStream) => new SpeakerPlayer(audioStream);
}

class SpeakerPlayer : IAudioPlayer
{
    readonly string name;
    readonly TimeSpan length;
    DateTime? startedAt;

    public SpeakerPlayer(Stream audioStream)
    {
        name = audioStream is FileStream file ? Path.GetFileName(file.Name) : "sound";
        // A PCM WAV file keeps its bytes per second at offset 28 of its 44-byte header.
        var header = new byte[44];
        var read = audioStream.Read(header, 0, header.Length);
        var bytesPerSecond = read == header.Length ? BitConverter.ToInt32(header, 28) : 0;
        length = bytesPerSecond > 0 ? TimeSpan.FromSeconds((double)(audioStream.Length - read) / bytesPerSecond) : TimeSpan.Zero;
        audioStream.Dispose();
    }

    public double Volume { get; set; }

    public bool IsPlaying => startedAt is DateTime start && DateTime.UtcNow - start < length;

    public void Play()
    {
        startedAt = DateTime.UtcNow;
        Console.WriteLine($"[sound] {name} volume {Volume.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
    }

    public void Stop() => startedAt = null;
}
