/*
 * Runs one 2D convolution layer with one bias per output channel. The filter window never leaves
 * the input, and there is a forward pass and a backward pass that spreads error to the inputs
 * while adjusting weights. Data enters by copying another layer's output grid into
 * inputGridByChannel, and refreshLayer then fills outputGridByChannel from it. Going back,
 * clearError zeroes both error grids, pullErrorFromBelow copies the next layer's input error into
 * outputError, and calculateInputErrorAndAdjustWeights adds into inputError while passing each
 * error to its weight. The constructor allocates every grid and weight once, and each pass reuses
 * them.
 */
using System;
using garvoVo.BaseLogic.Tools;

namespace garvoVo.Logic.RENRATRO.AI.Neural_Network
{
    class NNConvLayer
    {
        /// <summary>
        /// Width, height and channel count of the input grid, copied in the constructor; index 2 is
        /// the input channel count.
        /// </summary>
        private int[] inputDimensions = new int[3];
        /// <summary>
        /// Filter width and height at indices 0 and 1; index 2 is the number of output channels, so
        /// each filter tap holds one weight per input and output channel pair.
        /// </summary>
        private int[] filterDimensions = new int[3];

        private float[][][] inputGridByChannel;
        private float[][][] outputGridByChannel;
        /// <summary>
        /// Error per input cell, summed over every output position whose window covers that cell;
        /// the layer before this one reads it through pullErrorFromBelow.
        /// </summary>
        private float[][][] inputError;
        private float[][][] outputError;

        /// <summary>
        /// Indexed [filterX][filterY][inputChannel][outputChannel]; the same weights are shared by
        /// every output position.
        /// </summary>
        private NNWeight[][][][] weights;
        /// <summary>
        /// One bias weight per output channel, created with a scale of 0.
        /// </summary>
        private NNWeight[] biasWeights;

        private float lRate;
        /// <summary>
        /// Output width and height: input size minus filter size plus one, so the window always
        /// fits inside the input.
        /// </summary>
        private int[] outputXY;

        private bool USE_LIN_RECT = true;
        private readonly float LEAKY;
        /// <summary>
        /// Only the first three entries of inDim and filtDim are read, so each array needs at least
        /// three.
        /// </summary>
        private NNConvLayer(bool initialize, int[] inDim, int[] filtDim, float learning, CoreClrRandom rand)
        {
            for (int i = 0; i < 3; i++)
            {
                inputDimensions[i] = inDim[i];
                filterDimensions[i] = filtDim[i];
            }

            // For an 8x8 input and a 3x3 filter this gives 6x6; a filter larger than the input
            // gives a negative size, which makes the output array creation below throw.
            outputXY = new int[2] { inputDimensions[0] - filterDimensions[0] + 1, inputDimensions[1] - filterDimensions[1] + 1 };

            lRate = learning;

            // Scale is 1/sqrt(fan-in): a 3x3 filter over 4 input channels has a fan-in of 36, so
            // weights are created with scale 1/6, about 0.167.
            float weightScale = (float)Math.Sqrt(1.0 / (filterDimensions[0] * filterDimensions[1] * inputDimensions[2]));

            //==Set Up Weight Grid==
            //4D Matrix over the 3D filter space
            weights = new NNWeight[filterDimensions[0]][][][];
            biasWeights = new NNWeight[filterDimensions[2]];
            for (int x = 0; x < filterDimensions[0]; x++)
            {
                weights[x] = new NNWeight[filterDimensions[1]][][];
                for (int y = 0; y < filterDimensions[1]; y++)
                {
                    weights[x][y] = new NNWeight[inputDimensions[2]][];
                    for (int c = 0; c < inputDimensions[2]; c++)
                    {
                        weights[x][y][c] = new NNWeight[filterDimensions[2]];
                        for (int cOut = 0; cOut < filterDimensions[2]; cOut++)
                        {
                            weights[x][y][c][cOut] = new NNWeight(null, null, weightScale, rand);

                            // Bias weights are made once per output channel, on the first pass
                            // through the x, y and c loops.
                            if (x == 0 && y == 0 && c == 0)
                            {
                                biasWeights[cOut] = new NNWeight(null, null, 0f, rand);
                            }
                        }
                    }
                }
            }

            //==Input Grid==
            inputGridByChannel = new float[inputDimensions[0]][][];
            inputError = new float[inputDimensions[0]][][];
            for (int x = 0; x < inputDimensions[0]; x++)
            {
                inputGridByChannel[x] = new float[inputDimensions[1]][];
                inputError[x] = new float[inputDimensions[1]][];
                for (int y = 0; y < inputDimensions[1]; y++)
                {
                    inputGridByChannel[x][y] = new float[inputDimensions[2]];
                    inputError[x][y] = new float[inputDimensions[2]];
                    for (int c = 0; c < inputDimensions[2]; c++)
                    {
                        inputGridByChannel[x][y][c] = 0f;
                        inputError[x][y][c] = 0f;
                    }
                }
            }

            //==Output Grid==
            outputGridByChannel = new float[outputXY[0]][][];
            outputError = new float[outputXY[0]][][];
            for (int x = 0; x < outputXY[0]; x++)
            {
                outputGridByChannel[x] = new float[outputXY[1]][];
                outputError[x] = new float[outputXY[1]][];
                for (int y = 0; y < outputXY[1]; y++)
                {
                    outputGridByChannel[x][y] = new float[filterDimensions[2]];
                    outputError[x][y] = new float[filterDimensions[2]];
                    for (int cOut = 0; cOut < filterDimensions[2]; cOut++)
                    {
                        outputGridByChannel[x][y][cOut] = 0;
                        outputError[x][y][cOut] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Each output cell is its channel's bias plus the filter's dot product with the input
        /// window whose top-left corner is (outX, outY); outX + filtX peaks at outputXY[0] +
        /// filterDimensions[0] - 2 = inputDimensions[0] - 1, so the window stays in range.
        /// </summary>
        private void refreshLayer()
        {
            for (int outX = 0; outX < outputXY[0]; outX++)
            {
                for (int outY = 0; outY < outputXY[1]; outY++)
                {
                    for (int cOut = 0; cOut < filterDimensions[2]; cOut++)
                    {
                        float result = biasWeights[cOut].value;

                        for (int filtX = 0; filtX < filterDimensions[0]; filtX++)
                        {
                            for (int filtY = 0; filtY < filterDimensions[1]; filtY++)
                            {
                                for (int cIn = 0; cIn < inputDimensions[2]; cIn++)
                                {
                                    result += inputGridByChannel[outX + filtX][outY + filtY][cIn] * weights[filtX][filtY][cIn][cOut].value;
                                }
                            }
                        }

                        // Leaky rectifier: a negative sum is scaled by LEAKY and a positive one
                        // passes unchanged; otherwise tanh squashes the sum into (-1, 1).
                        if (USE_LIN_RECT)
                        {
                            outputGridByChannel[outX][outY][cOut] = result * (result < 0 ? LEAKY : 1.0f);
                        }
                        else
                        {
                            outputGridByChannel[outX][outY][cOut] = (float)Math.Tanh(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies other's output grid into this layer's input grid. Other must yield at least
        /// inputDimensions[0] by inputDimensions[1] cells with inputDimensions[2] channels, or the
        /// indexing throws. Call it before refreshLayer.
        /// </summary>
        private void inputsFromOtherOutputs(NNConvLayer other)
        {
            for (int x = 0; x < inputDimensions[0]; x++)
            {
                for (int y = 0; y < inputDimensions[1]; y++)
                {
                    for (int c = 0; c < inputDimensions[2]; c++)
                    {
                        inputGridByChannel[x][y][c] = other.outputGridByChannel[x][y][c];
                    }
                }
            }
        }

        /// <summary>
        /// Must run before calculateInputErrorAndAdjustWeights, because that method adds into
        /// inputError and values left from the last pass would be summed in.
        /// </summary>
        private void clearError()
        {
            for (int x = 0; x < inputDimensions[0]; x++)
            {
                for (int y = 0; y < inputDimensions[1]; y++)
                {
                    for (int c = 0; c < inputDimensions[2]; c++)
                    {
                        inputError[x][y][c] = 0;
                    }
                }
            }

            for (int x = 0; x < outputXY[0]; x++)
            {
                for (int y = 0; y < outputXY[1]; y++)
                {
                    for (int cOut = 0; cOut < filterDimensions[2]; cOut++)
                    {
                        outputError[x][y][cOut] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the error for this layer's outputs from the next layer's inputError, read with
        /// this layer's output sizes, so other's input grid must be at least that large.
        /// </summary>
        private void pullErrorFromBelow(NNConvLayer other)
        {
            for (int x = 0; x < outputXY[0]; x++)
            {
                for (int y = 0; y < outputXY[1]; y++)
                {
                    for (int cOut = 0; cOut < filterDimensions[2]; cOut++)
                    {
                        outputError[x][y][cOut] = other.inputError[x][y][cOut];
                    }
                }
            }
        }

        /// <summary>
        /// For every output cell, first updates the channel's bias as a weight on a constant input
        /// of 1.0. Then, for each filter tap, it adds the tap's share of the output error, scaled
        /// by the weight and an activation slope, into the input cell under it, and updates the
        /// weight from the output error and that input value.
        /// </summary>
        private void calculateInputErrorAndAdjustWeights()
        {
            //==Calc error w.r.t each weight==
            for (int outX = 0; outX < outputXY[0]; outX++)
            {
                for (int outY = 0; outY < outputXY[1]; outY++)
                {
                    for (int cOut = 0; cOut < filterDimensions[2]; cOut++)
                    {

                        //Update bias weights
                        biasWeights[cOut].updateError(lRate, outputError[outX][outY][cOut], 1.0f);

                        for (int filtX = 0; filtX < filterDimensions[0]; filtX++)
                        {
                            for (int filtY = 0; filtY < filterDimensions[1]; filtY++)
                            {
                                for (int cIn = 0; cIn < inputDimensions[2]; cIn++)
                                {

                                    // The slope comes from the input value under the tap: LEAKY
                                    // for a negative input, 1.0 otherwise. The error is computed
                                    // before this weight's own update at the end of the step, so
                                    // it uses the weight's value from before that update.
                                    if (USE_LIN_RECT)
                                    {
                                        inputError[outX + filtX][outY + filtY][cIn] += outputError[outX][outY][cOut] * weights[filtX][filtY][cIn][cOut].value *
                                    (inputGridByChannel[outX + filtX][outY + filtY][cIn] < 0 ? LEAKY : 1.0f);
                                    }
                                    else
                                    {
                                        // For tanh the slope is 1 - in², floored at 0.05: an input
                                        // of 0.99 gives 1 - 0.9801 = 0.0199, which is raised to
                                        // 0.05, so error still flows when inputs sit near ±1.
                                        float inVal = inputGridByChannel[outX + filtX][outY + filtY][cIn];
                                        inputError[outX + filtX][outY + filtY][cIn] += outputError[outX][outY][cOut] * weights[filtX][filtY][cIn][cOut].value *
                                   (float)Math.Max(0.05, 1.0 - inVal * inVal);
                                    }

                                    //Update weight
                                    weights[filtX][filtY][cIn][cOut].updateError(lRate, outputError[outX][outY][cOut], inputGridByChannel[outX + filtX][outY + filtY][cIn]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
