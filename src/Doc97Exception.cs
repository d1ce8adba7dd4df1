/*
 * An exception type with no extra state, built with or without a message.
 */
using System;

namespace Judoom
{
    public class Doc97Exception : Exception
    {
        public Doc97Exception()
            : base()
        {
        }
        public Doc97Exception(string message)
            : base(message)
        {
        }
    }
}
