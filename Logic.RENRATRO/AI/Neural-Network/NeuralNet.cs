/*
 * Builds and runs a fully connected feed-forward network whose input layer and each hidden layer
 * carry a bias cell at index 0. The constructor makes one NNWeight for every pair of nodes in
 * adjacent layers and shares that object between the sender's outputWeights and the receiver's
 * inputWeights. train sets the inputs, refreshes layers front to back and stores target minus
 * output on the output cells. It then runs hidden-layer error updates back to front and updates
 * every weight with its layer's learning rate. Weights are saved to and loaded from
 * comma-separated text in one fixed order, and per-layer work can run on a parallel loop.
 */
using garvoVo.BaseLogic.Concurrent;
using garvoVo.BaseLogic.ParallelLib.Threading.Tasks;
using garvoVo.BaseLogic.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace garvoVo.Logic.RENRATRO.AI.Neural_Network
{
    public class NeuralNet
    {
        public NNCell[] inputs;
        public NNCell[] outputs;
        public NNCell[][] hidden;
        /// <summary>
        /// weights[i][j][k] links node j of layer i to node k of layer i + 1, where layer 0 is the
        /// inputs and layer hidden.Length + 1 is the outputs.
        /// </summary>
        public NNWeight[][][] weights;
        /// <summary>
        /// One learning rate per weight layer, indexed like the first dimension of weights.
        /// </summary>
        private float[] lRate;
        /// <summary>
        /// Switches refreshLayer, errorLayer and updateWeights onto the parallel loop.
        /// </summary>
        private bool makeParallel;

        /// <summary>
        /// nodesPerL needs numHiddenLayers + 2 entries, first for inputs and last for outputs, and
        /// its counts include the bias cell in the input and hidden layers. learning needs
        /// numHiddenLayers + 1 entries, and types is read at indices 1 to numHiddenLayers + 1. When
        /// initialize is false, the values loaded from weightsPath replace the random weights.
        /// </summary>
        public NeuralNet(bool initialize, int numHiddenLayers, int[] nodesPerL, float[] learning, NNNeuron.SQUASHING[] types, string weightsPath, CoreClrRandom rand, bool parallel)
        {
            makeParallel = parallel;

            int numLayers = numHiddenLayers + 2;
            int numInputs = nodesPerL[0];
            int offsetEnd = numHiddenLayers + 1;
            int numOutputs = nodesPerL[offsetEnd];

            weights = new NNWeight[numLayers - 1][][];
            lRate = new float[numLayers - 1];
            
            //==Set Up Input Layer==
            inputs = new NNCell[numInputs];
            for (int i = 0; i < numInputs; i++)
            {
                // Slot 0 is always the bias, so an input layer of size n takes n - 1 data values.
                if (i == 0)
                    inputs[i] = new NNBias();
                else
                    inputs[i] = new NNInputNode();

                // The connect loop below replaces this array with the row weights[0][i].
                inputs[i].outputWeights = new NNWeight[nodesPerL[1]];
            }

            //==Output Layer==
            outputs = new NNCell[numOutputs];
            for (int i = 0; i < numOutputs; i++)
            {
                outputs[i] = new NNNeuron(types[offsetEnd]);
                outputs[i].inputWeights = new NNWeight[nodesPerL[numHiddenLayers]];
            }

            //==Hidden Nodes==
            hidden = new NNCell[numHiddenLayers][];
            for (int i = 0; i < numHiddenLayers; i++)
            {
                int nodesOnLayer = nodesPerL[i + 1];
                hidden[i] = new NNCell[nodesOnLayer];

                for (int j = 0; j < nodesOnLayer; j++)
                {
                    // Each hidden layer also starts with a bias cell; it still gets weight arrays
                    // and incoming links, but as an NNBias its refresh does nothing.
                    if (j == 0)
                        hidden[i][j] = new NNBias();
                    else
                        hidden[i][j] = new NNNeuron(types[i + 1]);

                    hidden[i][j].inputWeights = new NNWeight[nodesPerL[i]];
                    hidden[i][j].outputWeights = new NNWeight[nodesPerL[i + 2]];
                }
            }

            //==Connect the Layers==
            for (int i = 0; i < offsetEnd; i++)
            {
                lRate[i] = learning[i];
                int currLayer = i + 1;

                // For each weight layer i, the first inner loop builds the rows of weights from
                // each sending node, and the second hands each receiving node the matching column
                // of the same objects.
                weights[i] = new NNWeight[nodesPerL[i]][];
                for (int j = 0; j < nodesPerL[i]; j++)
                {
                    NNCell fromNeuron;
                    if (i == 0)
                        fromNeuron = inputs[j];
                    else
                        fromNeuron = hidden[i - 1][j];

                    int numWeights = nodesPerL[currLayer];
                    weights[i][j] = new NNWeight[numWeights];
                    for (int k = 0; k < nodesPerL[currLayer]; k++)
                    {
                        NNCell toNeuron;
                        if (currLayer == offsetEnd)
                            toNeuron = outputs[k];
                        else
                            toNeuron = hidden[currLayer - 1][k];

                        // Weights leaving a bias cell get scale 0; the others use sqrt(2 /
                        // fan-in), so a sending layer of 50 nodes gives sqrt(0.04) = 0.2.
                        float weightScale = fromNeuron.GetType() == typeof(NNBias) ? 0 : (float)Math.Sqrt(2.0 / nodesPerL[i]);

                        if (types[currLayer] == NNNeuron.SQUASHING.LIN_RECT)
                        {
                            weightScale *= 1.0f;
                        }

                        weights[i][j][k] = new NNWeight(fromNeuron, toNeuron, weightScale, rand);
                    }
                    fromNeuron.outputWeights = weights[i][j];
                }

                for (int j = 0; j < nodesPerL[currLayer]; j++)
                {

                    NNCell toNeuron;
                    if (currLayer == (offsetEnd))
                        toNeuron = outputs[j];
                    else
                        toNeuron = hidden[currLayer - 1][j];

                    for (int k = 0; k < (nodesPerL[i]); k++)
                    {
                        // Reads the column weights[i][k][j], so the receiver's k-th input weight
                        // is the same object as sender k's j-th output weight.
                        toNeuron.inputWeights[k] = weights[i][k][j];
                    }
                }
            }
            // Loading after linking keeps the shared objects and only overwrites their values.
            if (!initialize)
                loadWeights(weightsPath);
        }

        /// <summary>
        /// inData.Length must be at most the input layer size minus one, or the write runs past the
        /// end and throws; inputs beyond inData.Length keep their previous values.
        /// </summary>
        public void setInputs(float[] inData)
        {
            for (int i = 0; i < inData.Length; i++)
            {
                //bias at 0
                inputs[i + 1].output = inData[i];
            }
        }

        /// <summary>
        /// The input layer is not refreshed, since setInputs writes its outputs directly; hidden
        /// layers go front to back, then the outputs.
        /// </summary>
        public void refreshAll()
        {
            for (int i = 0; i < hidden.Length; i++)
                refreshLayer(hidden[i]);

            refreshLayer(outputs);
        }

        private void refreshLayer(NNCell[] layer)
        {
            // The parallel loop is used only when the layer's last node has more than 100 input
            // weights; every node in a layer gets the same count, so this measures the layer's
            // fan-in.
            if (makeParallel && layer[layer.Length - 1].inputWeights.Length > 100)
            {
                //Make Parallel
                MonoConcurrentQueue<System.Exception> exceptions = new MonoConcurrentQueue<System.Exception>();
                // Exceptions thrown on worker threads are queued rather than lost, then joined
                // into one exception after the loop.
                garvoVo.BaseLogic.ParallelLib.Threading.Tasks.Parallel.For(0, layer.Length, n =>
                {
                    try
                    {
                        layer[n].refresh();
                    }
                    catch (System.Exception ex)
                    {
                        exceptions.Enqueue(ex);
                    }
                });

                if (!exceptions.IsEmpty)
                {
                    string allTheExceptions = "";

                    while(!exceptions.IsEmpty)
                    {
                        if (exceptions.TryDequeue(out System.Exception ex))
                        {
                            allTheExceptions += ex.ToString() + "\n\n\n";
                        }
                    }

                    throw new System.Exception("Exception in NeuralNet::refreshLayer:\n" + allTheExceptions);
                }
            }
            else
            {
                //Do Normally
                for (int i = 0; i < layer.Length; i++)
                {
                    layer[i].refresh();
                }
            }
        }

        /// <summary>
        /// Unlike refreshLayer, this goes parallel whenever makeParallel is set, with no size
        /// threshold.
        /// </summary>
        public void errorLayer(NNCell[] layer)
        {
            if (makeParallel)
            {
                //Make Parallel
                MonoConcurrentQueue<System.Exception> exceptions = new MonoConcurrentQueue<System.Exception>();

                garvoVo.BaseLogic.ParallelLib.Threading.Tasks.Parallel.For(0, layer.Length, n =>
                {
                    try
                    {
                        layer[n].errorUpdate();
                    }
                    catch (System.Exception ex)
                    {
                        exceptions.Enqueue(ex);
                    }
                });

                if (!exceptions.IsEmpty)
                {
                    string allTheExceptions = "";

                    while (!exceptions.IsEmpty)
                    {
                        if (exceptions.TryDequeue(out System.Exception ex))
                        {
                            allTheExceptions += ex.ToString() + "\n\n\n";
                        }
                    }

                    throw new System.Exception("Exception in NeuralNet::errorLayer:\n" + allTheExceptions);
                }
            }
            else
            {
                //Do Normally
                for (int i = 0; i < layer.Length; i++)
                {
                    layer[i].errorUpdate();
                }
            }
        }

        public void updateHiddenErrors()
        {
            // Goes from the hidden layer nearest the outputs back to the first, so each layer runs
            // after the one above it.
            for (int i = hidden.Length - 1; i >= 0; i--)
                errorLayer(hidden[i]);
        }

        /// <summary>
        /// train and softTrain do not call this; the input layer's error update runs only when it
        /// is called directly.
        /// </summary>
        public void updateInputErrors()
        {
            errorLayer(inputs);
        }

        public static readonly float SCORE_SCALAR = 20.0f;
        /// <summary>
        /// Layer numbers follow getLayer: 0 for inputs, 1 to hidden.Length for hidden layers,
        /// hidden.Length + 1 for outputs.
        /// </summary>
        public int layerSize(int layer)
        {
            return getLayer(layer).Length;
        }

        /// <summary>
        /// Walks every weight from its sending side, one layer at a time. In the parallel path each
        /// worker owns one sending node's row, so no two workers touch the same weight, and each
        /// layer finishes before the next starts.
        /// </summary>
        public void updateWeights()
        {
            if (makeParallel)
            {
                //Make Parallel
                for (int fromLayer = 0; fromLayer < (hidden.Length + 1); fromLayer++)
                {
                    MonoConcurrentQueue<System.Exception> exceptions = new MonoConcurrentQueue<System.Exception>();

                    garvoVo.BaseLogic.ParallelLib.Threading.Tasks.Parallel.For(0, layerSize(fromLayer), fromNode =>
                    {
                        try
                        {
                            for (int toNode = 0; toNode < weights[fromLayer][fromNode].Length; toNode++)
                            {
                                NNWeight weight = weights[fromLayer][fromNode][toNode];
                                weight.updateError(lRate[fromLayer]);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            exceptions.Enqueue(ex);
                        }
                    });

                    if (!exceptions.IsEmpty)
                    {
                        string allTheExceptions = "";

                        while (!exceptions.IsEmpty)
                        {
                            if (exceptions.TryDequeue(out System.Exception ex))
                            {
                                allTheExceptions += ex.ToString() + "\n\n\n";
                            }
                        }

                        throw new System.Exception("Exception in NeuralNet::updateWeights:\n" + allTheExceptions);
                    }
                }
            }
            else
            {
                //Do Normally
                for (int fromLayer = 0; fromLayer < (hidden.Length + 1); fromLayer++)
                {
                    for (int fromNode = 0; fromNode < layerSize(fromLayer); fromNode++)
                    {
                        for (int toNode = 0; toNode < weights[fromLayer][fromNode].Length; toNode++)
                        {
                            NNWeight weight = weights[fromLayer][fromNode][toNode];
                            weight.updateError(lRate[fromLayer]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one line per sending node, in layer then node order, holding its outgoing weights
        /// comma-separated in the invariant culture. With nodesPerL {3, 4, 2} the file has 7 lines:
        /// three of 4 values, then four of 2.
        /// </summary>
        public void saveWeights(string path)
        {
            StringBuilder sb = new StringBuilder();

            for (int layer = 0; layer < (hidden.Length + 1); layer++)
            {
                for (int fromNode = 0; fromNode < layerSize(layer); fromNode++)
                {
                    for (int toNode = 0; toNode < weights[layer][fromNode].Length; toNode++)
                    {
                        NNWeight weight = weights[layer][fromNode][toNode];
                        sb.Append(string.Format("{0},", weight.value.ToString(CultureInfo.InvariantCulture)));
                    }

                    // Drops the row's trailing comma before ending the line.
                    sb.Remove(sb.Length - 1, 1);
                    sb.AppendLine();
                }
            }
            File.WriteAllText(path, sb.ToString());
        }

        /// <summary>
        /// Reads every value into one flat list and assigns them in the same layer, from-node,
        /// to-node order that saveWeights writes, so only the order and count of values matter, not
        /// the line breaks. Too few values throws once idx runs past the list, extra values are
        /// ignored, and an empty line or field makes float.Parse throw.
        /// </summary>
        public void loadWeights(string path)
        {
            List<float> all = new List<float>();
            string[] lines;

            // FileShare.ReadWrite lets the file open even while another handle has it open for
            // writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                List<string> fileLines = new List<string>();

                while(!sr.EndOfStream)
                {
                    fileLines.Add(sr.ReadLine());
                }

                lines = fileLines.ToArray();
            }
            foreach (string line in lines)
            {
                foreach (string s in line.Split(','))
                {
                    all.Add(float.Parse(s, CultureInfo.InvariantCulture));
                }
            }

            int idx = 0;
            for (int layer = 0; layer < (hidden.Length + 1); layer++)
            {
                for (int fromNode = 0; fromNode < layerSize(layer); fromNode++)
                {
                    for (int toNode = 0; toNode < weights[layer][fromNode].Length; toNode++)
                    {
                        weights[layer][fromNode][toNode].value = all[idx++];
                    }
                }
            }
        }

        /// <summary>
        /// Any other number, negative or above hidden.Length + 1, throws.
        /// </summary>
        private NNCell[] getLayer(int layer)
        {
            if (layer == 0)
                return inputs;
            if (layer < 0)
                throw new System.Exception("Error!");
            if (layer <= hidden.Length)
                return hidden[layer - 1];
            if (layer == (hidden.Length + 1))
                return outputs;

            throw new System.Exception("Error!");
        }

        public float[] train(float[] inData, float[] targets)
        {
            setInputs(inData);
            refreshAll();

            // targets is cloned so the caller's array stays unchanged; it needs at least
            // outputs.Length entries, and any extra entries come back untouched. Each error is
            // target minus output, so a target of 1.0 and an output of 0.7 give 0.3.
            float[] error = (float[])targets.Clone();
            for (int i = 0; i < outputs.Length; i++)
            {
                error[i] -= outputs[i].output;
                outputs[i].error = error[i];
            }

            updateHiddenErrors();
            updateWeights();

            return error;
        }

        /// <summary>
        /// Runs the same steps as train: forward pass, output error, hidden errors back to front,
        /// then weight updates.
        /// </summary>
        public float[] softTrain(float[] inData, float[] targets)
        {
            setInputs(inData);
            refreshAll();

            float[] error = (float[])targets.Clone();
            for (int i = 0; i < outputs.Length; i++)
            {
                error[i] -= outputs[i].output;
                outputs[i].error = error[i];
            }

            updateHiddenErrors();
            updateWeights();

            return error;
        }

        /// <summary>
        /// Softmax with temperature over the outputs marked legal; illegal entries stay 0 and add
        /// nothing to the sum. With legal outputs 1 and 2 and temp 1, max is 2, the exponentials
        /// are e^-1 = 0.368 and 1, and the sum is 1.368, giving 0.269 and 0.731. A higher temp
        /// flattens the result. If no output is legal, the sum is 0 and every entry becomes NaN.
        /// legal needs at least outputs.Length entries.
        /// </summary>
        public float[] softmaxOutputs(bool[] legal, float temp)
        {
            float sum = 0f;
            float[] eX = new float[outputs.Length];
            // the largest legal output is taken off each exponent, so that none overflows
            float max = float.MinValue;
            for (int i = 0; i < (outputs.Length); i++)
            {
                if (legal[i])
                    max = Math.Max(max, outputs[i].output / temp);
            }

            for (int i = 0; i < (outputs.Length); i++)
            {
                if (legal[i])
                    eX[i] = (float)Math.Exp(outputs[i].output / temp - max);

                sum += eX[i];
            }

            for (int i = 0; i < (outputs.Length); i++)
            {
                eX[i] /= sum;
            }

            return eX;
        }
    }
}
