/*
 * A small feed-forward network whose cells are linked by NNWeight objects, each holding a father
 * (source) cell and a son (target) cell. In a forward pass, refresh is called on each neuron after
 * its fathers; it sums the weighted father outputs and applies the neuron's squashing function.
 * Backpropagation calls errorUpdate in reverse order, where each cell sums weight times son error.
 * It then calls updateError on each weight, which changes the weight's value from the son's error
 * and the father's output. errorUpdate alone yields zero for a cell with no outgoing weights.
 */
namespace garvoVo.Logic.RENRATRO.AI
{
    using System;
    using BaseLogic.Tools;

    public abstract class NNCell
    {
        public float output;
        public float error;

        public NNWeight[] inputWeights;
        public NNWeight[] outputWeights;

        protected NNCell()
        {
        }

        public abstract void refresh();

        public abstract void errorUpdate();
    }

    /// <summary>
    /// Input cells keep whatever output is written into them, and refresh does nothing.
    /// </summary>
    internal class NNInputNode : NNCell
    {
        public NNInputNode()
        {
            this.output = 0.0f;
        }

        public override void refresh()
        {
        }

        /// <summary>
        /// Passes error back without a derivative factor, since an input cell applies no squashing.
        /// </summary>
        public override void errorUpdate()
        {
            this.error = 0.0f;
            foreach (var nnWeight in this.outputWeights)
            {
                this.error += nnWeight.value * nnWeight.son.error;
            }
        }
    }

    public class NNNeuron : NNCell
    {
        public enum SQUASHING
        {
            LINEAR,
            TANH,
            FLAT_TANH,
            EXT_TANH,
            LOGISTIC,
            LIN_RECT
        } ;

        private SQUASHING squash;

        public NNNeuron(SQUASHING s)
        {
            this.squash = s;
        }

        private float getOutput()
        {
            return this.output;
        }

        private void setOutput(float value)
        {
            this.output = value;
        }

        private void setError(float value)
        {
            this.error = value;
        }

        private bool isInput()
        {
            return this.inputWeights.Length == 0;
        }

        private bool isOutput()
        {
            return this.outputWeights.Length == 0;
        }

        /// <summary>
        /// Works from the stored output rather than the pre-activation sum, so refresh must have
        /// run first. TANH uses 1 - y². EXT_TANH uses 1.7159 * 0.666667 = 1.14393 minus (0.666667 /
        /// 1.7159 = 0.3885) * y². LOGISTIC uses y(1 - y). Most cases are floored at 0.05, which
        /// keeps saturated cells from passing back a near-zero error.
        /// </summary>
        private float derivative()
        {
            // derivative of the squasing function

            float v = output;
            switch (this.squash)
            {
                case SQUASHING.LINEAR:
                    return 1;
                case SQUASHING.TANH:
                    // Example: an output of 0.99 gives 0.9801 > 0.95, so 0.05 is returned instead
                    // of 0.0199.
                    if ((v * v) > 0.95)
                        return 0.05f;
                    else
                        return (1 - (v * v));
                case SQUASHING.FLAT_TANH:
                    // Computes 1 / (1 + |y|)² from the output y, floored at 0.05.
                    if (v > 0) v = 1 / ((1 + v) * (1 + v));
                    else v = 1 / ((1 - v) * (1 - v));
                    return (v < 0.05) ? 0.05f : v;
                case SQUASHING.EXT_TANH:
                    v = 1.14393f - 0.3885f * (v * v);
                    return (v < 0.05) ? 0.05f : v;
                case SQUASHING.LOGISTIC:
                    v *= 1 - v;
                    return (v < 0.05) ? 0.05f : v;
                case SQUASHING.LIN_RECT:
                    // Uses the same threshold as refresh and errorUpdate, so a cell whose output
                    // was cut to zero passes nothing back.
                    return (v > NNWeight.EPSILON) ? 1 : 0;
                default:
                    throw new Exception("Unrecognized squashing function!");
            }
        }

        /// <summary>
        /// Fathers must already be refreshed, because their current output is read directly.
        /// </summary>
        public override void refresh()
        {
            float v = 0.0f;

            for (int i = 0; i < inputWeights.Length; i++)
            {
                v += inputWeights[i].value * inputWeights[i].father.output;
            }

            switch (squash)
            {
                case SQUASHING.LINEAR:
                    output = v;
                    break;
                case SQUASHING.TANH:
                    // Clamps beyond ±10, where tanh is already ±1 at float precision.
                    if (v > 10.0f)
                        output = 1.0f;
                    else if (v < -10)
                        output = -1;
                    else output = (float) Math.Tanh(v);
                    break;
                case SQUASHING.FLAT_TANH:
                    // Softsign: v = 3 gives 0.75.
                    output = v / (1 + Math.Abs(v));
                    break;
                case SQUASHING.EXT_TANH:
                    // v = 0 gives 0, and large |v| approaches ±1.7159.
                    output = 1.7159f * (float)Math.Tanh(0.666667 * v);
                    break;
                case SQUASHING.LOGISTIC:
                    // Outside ±10 the result is fixed at 0 or 1 instead of calling Exp.
                    if (v < -10)
                        output = 0;
                    else if (v > 10)
                        output = 1;
                    else output = 1f / (1f + (float)Math.Exp(-v));
                    break;
                case SQUASHING.LIN_RECT:
                    // Sums at or below EPSILON output exactly 0.
                    if (v > NNWeight.EPSILON)
                        output = v;
                    else
                        output = 0;
                    break;
                default:
                    throw new Exception("Unrecognized squashing function!\n");
            }
        }

        public override void errorUpdate()
        {
            this.error = 0.0f;

            // A rectified cell that output zero gets error 0 and skips the loop, so the weights
            // into it receive no gradient.
            if (squash == SQUASHING.LIN_RECT && output < NNWeight.EPSILON)
                return;

            // The sons' errors must be current, so cells are updated from the output side
            // backwards.
            foreach (var nnWeight in this.outputWeights)
            {
                this.error += nnWeight.value * nnWeight.son.error;
            }

            this.error *= this.derivative();
        }
    }

    /// <summary>
    /// value multiplies the father's output on its way to the son; the remaining fields are
    /// per-weight optimizer state.
    /// </summary>
    public class NNWeight
    {
        public float value;
        public float priorChange;
        public NNCell father;
        public NNCell son;

        /// <summary>
        /// Used only by the SMORMS3 branch.
        /// </summary>
        private float mem;
        private float meanGrad;
        private float meanSqGrad;

        private readonly float MOMENTUM;
        private readonly float L2_REGULARIZATION;
        private readonly bool USE_SMORMS3;

        public static readonly float EPSILON = 0.00000001f;

        public NNWeight(NNCell f, NNCell s, float stdDev, CoreClrRandom rand)
        {
            if (stdDev == 0)
            {
                // A zero stdDev gives every weight the same starting value of 0.1.
                this.value = 0.1f;
            }
            else
            {
                // NextDouble in [0, 1) times 3.464 minus 1.732 is uniform on [-√3, √3), which has
                // standard deviation 1, so the spread of the weight equals stdDev.
                this.value = (float)(rand.NextDouble() * 3.464 - 1.732) * stdDev;
            }

            this.priorChange = 0;
            this.father = f;
            this.son = s;

            this.mem = 1.0f;
            this.meanGrad = 0.0f;
            this.meanSqGrad = 0.0f;
        }

        /// <summary>
        /// The gradient is son.error * father.output, and the change is added, so error should
        /// point in the direction the output ought to move.
        /// </summary>
        public void updateError(float lRate)
        {
            float change = 0.0f;

            if (USE_SMORMS3)
            {

                // Starts at 1 / (1 + 1) = 0.5 and shrinks as mem grows. A first step with newGrad
                // 0.2 and lRate 0.01 gives meanGrad 0.1 and meanSqGrad 0.02. The ratio 0.5 is
                // capped to 0.01 and divided by √0.02 ≈ 0.141 to give 0.0707, so change ≈ 0.0141
                // and mem becomes 1.5.
                float stepSizeDecrement = 1.0f / (this.mem + 1.0f);
                float newGrad = this.son.error * this.father.output;
                this.meanGrad = (1.0f - stepSizeDecrement) * this.meanGrad + stepSizeDecrement * newGrad;
                this.meanSqGrad = (1.0f - stepSizeDecrement) * this.meanSqGrad + stepSizeDecrement * newGrad * newGrad;
                float lRateCorrection = (this.meanGrad * this.meanGrad) / (this.meanSqGrad + EPSILON);
                if (lRateCorrection > lRate)
                    lRateCorrection = lRate;
                lRateCorrection = lRateCorrection / ((float)Math.Sqrt(this.meanSqGrad + EPSILON));
                this.mem = (1.0f + this.mem * (1.0f - (this.meanGrad * this.meanGrad) / (this.meanSqGrad + EPSILON)));
                change = newGrad * lRateCorrection;
            }
            else
            {
                // Example with no L2 or momentum: lRate 0.1, son error 0.5 and father output 0.8
                // give 0.04.
                change = lRate * (son.error * father.output - L2_REGULARIZATION * this.value) + MOMENTUM * this.priorChange;
            }

            // Rejects the step before it is applied, so value and priorChange keep their earlier
            // state when this throws.
            if (float.IsNaN(change) || Math.Abs(change) > 1)
            {
                throw new Exception("Problem with weights");
            }

            this.value += change;
            this.priorChange = change;
        }

        /// <summary>
        /// Applies the same update rules as the other overload, but the error and father value come
        /// from the caller instead of the linked cells.
        /// </summary>
        public void updateError(float lRate, float err, float fatherVal)
        {
            float change = 0.0f;

            if (USE_SMORMS3)
            {
                float stepSizeDecrement = 1.0f / (this.mem + 1.0f);
                float newGrad = err * fatherVal;
                this.meanGrad = (1.0f - stepSizeDecrement) * this.meanGrad + stepSizeDecrement * newGrad;
                this.meanSqGrad = (1.0f - stepSizeDecrement) * this.meanSqGrad + stepSizeDecrement * newGrad * newGrad;
                float lRateCorrection = (this.meanGrad * this.meanGrad) / (this.meanSqGrad + EPSILON);
                if (lRateCorrection > lRate)
                    lRateCorrection = lRate;
                lRateCorrection = lRateCorrection / ((float)Math.Sqrt(this.meanSqGrad + EPSILON));
                this.mem = (1.0f + this.mem * (1.0f - (this.meanGrad * this.meanGrad) / (this.meanSqGrad + EPSILON)));
                change = newGrad * lRateCorrection;
            }
            else
            {
                change = lRate * (err * fatherVal - L2_REGULARIZATION * this.value) + MOMENTUM * this.priorChange;
            }

            if (float.IsNaN(change) || Math.Abs(change) > 1)
            {
                throw new Exception("Problem with weights");
            }

            this.priorChange = change;

            this.value += change;
        }
    }
}
