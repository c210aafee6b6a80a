using System;
using Promises;

namespace Assets.Scripts.Commands
{
    /// <summary>A step the MessageManager runs: it shows or asks something and settles its promise when done.</summary>
    public interface ICommand
    {
        Promise<Exception> Execute();

        /// <summary>The line for the game log, or empty.</summary>
        string MessageAsString();
    }
}
