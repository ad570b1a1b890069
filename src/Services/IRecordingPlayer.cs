/*
 * Hooks for game events, plus a readable Volume with separate test and set methods.
 */
namespace Pinocchio.Services;

public interface IRecordingPlayer
{
    double Volume { get; }
    void ClickButton();
    void ShowAnswer();
    void AddPoint();
    void ShowRanking();
    void EndTour();
    void VolumeTest(double volume);
    void SetVolume(double volume);
}
