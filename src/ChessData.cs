/// <summary>
/// One cell of the 7x7 fight board.
/// </summary>
public class ChessData
{
    public EChessType ChessType;
    public bool Valid = true;
    public byte Frozen;
    public ESpecialChess SpecialChess;
}
