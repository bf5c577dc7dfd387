/*
 * Tracks one named integer statistic and passes each new value to aggregators that combine it by a
 * mix rule and can store it in PlayerPrefs. Values given to Put reach the aggregators from Add
 * immediately. Those from AddFinal get only the value present at FinalSubmit. Each aggregator
 * starts from its saved PlayerPrefs entry when saving is on, else from the default. Because of
 * that start, Min and Max compare against the default too: a Max with default 0 never drops below
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatInt
{
    protected class AggregatorInt
    {
        private StatTarget target;

        private StatMixType mixType;

        private bool submitToLocal;

        private int i;

        public AggregatorInt(string name, int defaultValue, StatTarget target, StatMixType mixType, bool submitToLocal)
        {
            this.target = target;
            this.mixType = mixType;
            this.submitToLocal = submitToLocal;
            if (submitToLocal)
            {
                // The key depends on the target and mix type, so one stat name can hold several
                // separate saved values.
                this.i = PlayerPrefs.GetInt(this.Key(name), defaultValue);
            }
            else
            {
                this.i = defaultValue;
            }
        }

        /// <summary>
        /// Put the specified Int to set.
        /// </summary>
        /// <param name="input">Input.</param>
        public void Put(int input, string name)
        {
            switch (mixType)
            {
                case StatMixType.Average:
                    break;
                case StatMixType.Set:
                case StatMixType.Ranged:
                    // Set and Ranged overwrite the running value with the input.
                    this.i = input;
                    break;
                case StatMixType.Sum:
                    // Uses int addition, which in C#'s default unchecked context wraps past
                    // int.MaxValue.
                    this.i += input;
                    break;
                case StatMixType.Min:
                    // Min with running 5 and input 8 stays 5; input 2 makes it 2.
                    this.i = Mathf.Min(input, this.i);
                    break;
                case StatMixType.Max:
                    this.i = Mathf.Max(input, this.i);
                    break;
            }

            // The combined value is written after each Put, so a crash mid-game still leaves the
            // latest total saved.
            if (this.submitToLocal)
            {
                this.SubmitToLocal(this.i, name);
            }
        }

        /// <summary>
        /// Submits to local.
        /// </summary>
        public void SubmitToLocal(int input, string name)
        {
            PlayerPrefs.SetInt(this.Key(name), input);
        }

        private string Key(string name)
        {
            if (this.target == StatTarget.Level)
            {
                // Level-scoped keys take the current level id, so switching levels before a Put
                // writes under the new level.
                return Statistics.GetLocalKey(name, GameSettings.l.LEVELID, this.target, this.mixType);
            }
            return Statistics.GetLocalKey(name, this.target, this.mixType);
        }
    }

    protected string name;

    protected int defaultValue;

    protected int i;

    private List<StatInt.AggregatorInt> aggregators;

    private List<StatInt.AggregatorInt> finalAggregators;

    public StatInt(string name, int defaultValue)
    {
        this.name = name;
        this.defaultValue = defaultValue;

        // Until Put runs, Get returns this default.
        i = defaultValue;

        this.aggregators = new List<StatInt.AggregatorInt>();
        this.finalAggregators = new List<StatInt.AggregatorInt>();
    }

    /// <summary>
    /// Puts the int.
    /// </summary>
    /// <param name="i">The value.</param>
    public void Put(int i)
    {
        // The stat keeps the raw last value, while aggregators keep their combined ones.
        this.i = i;
        foreach (StatInt.AggregatorInt current in this.aggregators)
        {
            current.Put(this.i, this.name);
        }
    }

    /// <summary>
    /// Gets the int.
    /// </summary>
    /// <returns></returns>
    public int Get()
    {
        return this.i;
    }

    public StatInt Add(StatTarget target, StatMixType type, bool save)
    {
        this.aggregators.Add(new StatInt.AggregatorInt(this.name, this.defaultValue, target, type, save));
        return this;
    }

    public StatInt AddFinal(StatTarget target, StatMixType type, bool save)
    {
        this.finalAggregators.Add(new StatInt.AggregatorInt(this.name, this.defaultValue, target, type, save));
        return this;
    }

    /// <summary>
    /// Finals the submit.
    /// </summary>
    public void FinalSubmit()
    {
        foreach (StatInt.AggregatorInt current in this.finalAggregators)
        {
            // Final aggregators read the current value at this moment, so Put must come before
            // FinalSubmit.
            current.Put(this.i, this.name);
        }
    }
}
