/*
 * Carries one incoming sequence, a flag marking it special, and named variables whose values are
 * produced only when their functions are called.
 */
using System;
using System.Collections.Generic;

namespace STQCDecoder2.PluginFramework
{
    public class SequenceContext
    {
        public string Sequence;
        public bool IsSpecial;
        /// <summary>
        /// Starts as an empty dictionary, so callers can add entries without a null check.
        /// </summary>
        public Dictionary<string, Func<string>> Variables = new Dictionary<string, Func<string>>();

        public SequenceContext()
        { }

        public SequenceContext(string sequence, bool isSpecial = false)
        {
            Sequence = sequence;
            IsSpecial = isSpecial;
        }

        public SequenceContext(string sequence, bool isSpecial, Dictionary<string, Func<string>> variables) :
            this(sequence, isSpecial)
        {
            // Replaces the default dictionary with the caller's instance as passed, even if that
            // is null.
            Variables = variables;
        }
    }
}
