/*
 * Bindable state of one board square: name, background and labels are fixed at creation, while the
 * piece image, pending piece image and last-committed flag raise PropertyChanged only when their
 * value really changes, so a WPF view redraws just on actual updates.
 */
using System.ComponentModel;
using WpfBrush = System.Windows.Media.Brush;

namespace DorleTro.Windows.Models;

public sealed class BoardSquare : INotifyPropertyChanged
{
    private string _pieceImagePath;
    private string _pendingPieceImagePath;
    private bool _isLastCommitted;
    public required string Name { get; init; }
    public required WpfBrush Background { get; init; }
    public string PieceImagePath { get => _pieceImagePath; set { if (_pieceImagePath == value) return; _pieceImagePath = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PieceImagePath))); } }
    public bool IsLastCommitted { get => _isLastCommitted; set { if (_isLastCommitted == value) return; _isLastCommitted = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLastCommitted))); } }
    public event PropertyChangedEventHandler? PropertyChanged;
    public string PendingPieceImagePath
    {
        get => _pendingPieceImagePath;
        set
        {
            // Assigning the same value returns early so no change notice is raised for it.
            if (_pendingPieceImagePath == value)
                return;

            _pendingPieceImagePath = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PendingPieceImagePath)));
        }
    }
    public string FileLabel { get; init; } = string.Empty;
    public string RankLabel { get; init; } = string.Empty;
}
