namespace garvoVo.Logic.RENRATRO.Model
{
    public class Player
    {
    }
}
