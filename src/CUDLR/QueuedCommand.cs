/*
 * Struct holding a command attribute together with its string arguments.
 */
using UnityEngine;
using CUDLR;

namespace CUDLR
{
    internal struct QueuedCommand
    {
        public CommandAttribute command;
        public string[] args;
    }
}
