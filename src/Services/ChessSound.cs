namespace DorleTro.Windows.Services;

/// <summary>The protocol events that <see cref="ChessSoundService.Play"/> has a sound for.</summary>
public enum ChessSound
{
    Move,
    Take,
    GameStart,
    GameFinish
}
