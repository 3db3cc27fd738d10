/// <summary>
/// Playlist order: tracks in sequence, or picked at random.
/// </summary>
public enum MusicPlayerMode {
	NormalPlay,
	RandomPlay
}
