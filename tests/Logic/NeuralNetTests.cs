using System;
using System.IO;
using System.Linq;
using garvoVo.BaseLogic.Tools;
using garvoVo.Logic.RENRATRO.AI;
using garvoVo.Logic.RENRATRO.AI.Neural_Network;
using Xunit;

namespace Tests.Logic
{
    public class NeuralNetTests
    {
        // 2 inputs + bias, 4 TANH hidden + bias, 1 linear output.
        private static NeuralNet Net(bool initialize, string path, int seed) => new NeuralNet(initialize, 1,
            new[] { 3, 5, 1 }, new[] { 0.05f, 0.05f },
            new[] { NNNeuron.SQUASHING.LINEAR, NNNeuron.SQUASHING.TANH, NNNeuron.SQUASHING.LINEAR },
            path, new CoreClrRandom(seed), false);

        private static float Predict(NeuralNet net, float[] x)
        {
            net.setInputs(x);
            net.refreshAll();
            return net.outputs[0].output;
        }

        [Fact]
        public void TrainingLowersTheError()
        {
            var rand = new CoreClrRandom(7);
            var xs = Enumerable.Range(0, 50)
                .Select(_ => new[] { (float)rand.NextDouble() * 2 - 1, (float)rand.NextDouble() * 2 - 1 }).ToArray();
            Func<float[], float> f = x => 0.5f * x[0] - 0.3f * x[1];
            var net = Net(true, null, 1);
            Func<double> mse = () => xs.Average(x => Math.Pow(Predict(net, x) - f(x), 2));

            double before = mse();
            for (int i = 0; i < 600; i++)
                net.train(xs[i % xs.Length], new[] { f(xs[i % xs.Length]) });
            double after = mse();

            Assert.True(after < before / 5 && after < 0.01, $"MSE before {before}, after {after}");
        }

        [Fact]
        public void TrainingLeavesTheCallersTargetsAsTheyWere()
        {
            var net = Net(true, null, 1);
            float[] targets = { 0.5f };
            net.train(new[] { 0.3f, -0.6f }, targets);
            net.softTrain(new[] { 0.3f, -0.6f }, targets);
            Assert.Equal(0.5f, targets[0]);
        }

        [Fact]
        public void AParallelNetWithOneOutputComputesIt()
        {
            var net = new NeuralNet(true, 1, new[] { 3, 5, 1 }, new[] { 0.05f, 0.05f },
                new[] { NNNeuron.SQUASHING.LINEAR, NNNeuron.SQUASHING.TANH, NNNeuron.SQUASHING.LINEAR }, null, new CoreClrRandom(1), true);
            Assert.Equal(Predict(Net(true, null, 1), new[] { 1f, 0f }), Predict(net, new[] { 1f, 0f }));
        }

        [Fact]
        public void SavedWeightsReproduceOutputsWhenLoaded()
        {
            string path = Path.GetTempFileName();
            try
            {
                var original = Net(true, null, 1);
                original.train(new[] { 0.3f, -0.6f }, new[] { 1f });
                original.saveWeights(path);

                var loaded = Net(false, path, 2);

                var x = new[] { -0.4f, 0.9f };
                Assert.Equal(Predict(original, x), Predict(loaded, x));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
