/*
 * Tracks one named float statistic and passes each new value to aggregators that combine it by a
 * mix rule and can store it in PlayerPrefs. Put records the latest value and feeds it at once to
 * every aggregator added with Add. Aggregators added with AddFinal see only the value held when
 * FinalSubmit runs. Each aggregator keeps its own running value, loaded from PlayerPrefs when
 * saving is on, so a Sum or Max carries across sessions. An aggregator added after Put has run
 * misses the earlier values.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatFloat
{
    protected class AggregatorFloat
    {
        private StatTarget target;

        private StatMixType mixType;

        private bool submitToLocal;

        private float i;

        public AggregatorFloat(string name, float defaultValue, StatTarget target, StatMixType mixType, bool submitToLocal)
        {
            this.target = target;
            this.mixType = mixType;
            this.submitToLocal = submitToLocal;
            if (submitToLocal)
            {
                // The stored entry is found under the key Key builds for this target and mix type;
                // the default applies when no entry exists.
                this.i = PlayerPrefs.GetFloat(this.Key(name), defaultValue);
            }
            else
            {
                this.i = defaultValue;
            }
        }

        /// <summary>
        /// Put the specified float to set.
        /// </summary>
        /// <param name="i">Input.</param>
        public void Put(float i, string name)
        {
            switch (mixType)
            {
                case StatMixType.Average:
                    break;
                case StatMixType.Set:
                case StatMixType.Ranged:
                    // Set and Ranged both keep only the newest value.
                    this.i = i;
                    break;
                case StatMixType.Sum:
                    // A stored 10 followed by Put(3) becomes 13.
                    this.i += i;
                    break;
                case StatMixType.Min:
                    this.i = Mathf.Min(i, this.i);
                    break;
                case StatMixType.Max:
                    this.i = Mathf.Max(i, this.i);
                    break;
            }

            // Saving happens on every Put, not only at the end.
            if (this.submitToLocal)
            {
                this.SubmitToLocal(this.i, name);
            }
        }

        /// <summary>
        /// Submits to local.
        /// </summary>
        public void SubmitToLocal(float i, string name)
        {
            PlayerPrefs.SetFloat(this.Key(name), i);
        }

        private string Key(string name)
        {
            if (this.target == StatTarget.Level)
            {
                // Level keys include the level id read at the time of the call, so each level
                // keeps its own value.
                return Statistics.GetLocalKey(name, GameSettings.l.LEVELID, this.target, this.mixType);
            }
            return Statistics.GetLocalKey(name, this.target, this.mixType);
        }
    }

    protected string name;

    protected float defaultValue;

    protected float i;

    private List<StatFloat.AggregatorFloat> aggregators;

    private List<StatFloat.AggregatorFloat> finalAggregators;

    public StatFloat(string name, float defaultValue)
    {
        this.name = name;
        this.defaultValue = defaultValue;

        // Get returns this default until the first Put.
        i = defaultValue;

        this.aggregators = new List<StatFloat.AggregatorFloat>();
        this.finalAggregators = new List<StatFloat.AggregatorFloat>();
    }

    /// <summary>
    /// Puts the float.
    /// </summary>
    /// <param name="i">The value.</param>
    public void Put(float i)
    {
        // The stat's own value is always the last one put, whatever the aggregators' mix rules.
        this.i = i;
        foreach (StatFloat.AggregatorFloat current in this.aggregators)
        {
            current.Put(this.i, this.name);
        }
    }

    /// <summary>
    /// Gets the float.
    /// </summary>
    /// <returns></returns>
    public float Get()
    {
        return this.i;
    }

    public StatFloat Add(StatTarget target, StatMixType type, bool save)
    {
        this.aggregators.Add(new StatFloat.AggregatorFloat(this.name, this.defaultValue, target, type, save));
        return this;
    }

    public StatFloat AddFinal(StatTarget target, StatMixType type, bool save)
    {
        this.finalAggregators.Add(new StatFloat.AggregatorFloat(this.name, this.defaultValue, target, type, save));
        return this;
    }

    /// <summary>
    /// Finals the submit.
    /// </summary>
    public void FinalSubmit()
    {
        foreach (StatFloat.AggregatorFloat current in this.finalAggregators)
        {
            // Each call feeds the value again, so calling FinalSubmit twice makes a final Sum add
            // it twice.
            current.Put(this.i, this.name);
        }
    }
}
