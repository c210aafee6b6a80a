/*
 * Bias cell whose output stays 1.0, since refresh and errorUpdate do nothing.
 */
namespace garvoVo.Logic.RENRATRO.AI.Neural_Network
{
    public class NNBias : NNCell
    {
        public NNBias()
        {
            output = 1.0f;
        }

        public override void refresh()
        { return; }

        public override void errorUpdate()
        { return; }
    }
}
