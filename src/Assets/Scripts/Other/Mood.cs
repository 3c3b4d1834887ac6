/*
 * Models a decaying emotional state with two DecayingValue levels, a primary and a secondary. Each
 * update lowers both levels, at rates scaled by the secondary level's current value, and marks the
 * emotion inactive once either falls below its limit; after that, update does nothing. The Recover
 * methods add back to either level, capped at its normal value. Subclasses must supply both levels
 * through the protected setters before any value or update call.
 */
namespace Affect
{
    public class ActiveEmotion
    {
        private double elapsed;
        private DecayingValue primary;
        private DecayingValue secondary;

        protected void SetSecondary(DecayingValue value)
        {
            this.secondary = value;
        }

        protected void SetPrimary(DecayingValue value)
        {
            this.primary = value;
        }

        public bool IsActive()
        {
            return this.active;
        }

        public double GetElapsed()
        {
            return this.elapsed;
        }

        public double CombinedValue()
        {
            return this.secondary.GetCurrent() + this.primary.GetCurrent();
        }

        public double SecondaryValue()
        {
            return this.secondary.GetCurrent();
        }

        public double PrimaryValue()
        {
            return this.primary.GetCurrent();
        }

        public double PrimaryNormal()
        {
            return this.primary.GetNormal();
        }

        /// <summary>
        /// The share of the primary level lost so far: 0 at normal, rising as the level decays.
        /// </summary>
        public double PrimaryFraction()
        {
            return this.primary.GetDepletion();
        }

        public double SecondaryFraction()
        {
            return this.secondary.GetDepletion();
        }

        public void update(double timeInSeconds)
        {
            if (this.active == false)
            {
                return;
            }

            this.elapsed += timeInSeconds;

            // The primary is reduced first, using the secondary value from before this step's
            // decay, so a higher secondary level drains the primary faster. For example, a
            // secondary of 5 with a primary rate of 1/86400 lowers the primary by 5/86400 per
            // second.
            this.primary.update(timeInSeconds,
                this.secondary.GetCurrent() * this.primary.GetRateInSeconds());

            // Either level crossing its limit ends the emotion. Both checks run, and nothing in
            // this class sets active back to true.
            if (this.primary.GetCurrent() < this.primary.GetLimit())
            {
                this.active = false;
            }

            // The secondary decays in proportion to itself, so its loss per step shrinks as it
            // falls.
            this.secondary.update(timeInSeconds,
                this.secondary.GetCurrent() * this.secondary.GetRateInSeconds());

            if (this.secondary.GetCurrent() < this.secondary.GetLimit())
            {
                this.active = false;
            }
        }

        public void RecoverPrimary(double amount)
        {
            this.primary.Recover(amount);
        }

        public void RecoverSecondary(double amount)
        {
            this.secondary.Recover(amount);
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Starts true, and only update changes it.
        /// </summary>
        private bool active = true;
    }

    public class DecayingValue
    {
        private double normal;
        private double limit;
        private double current;
        private double rateInSeconds;
        private double recoveryScale;
        private const double SecondsPerDay = 86400.0;

        /// <summary>
        /// normal is the starting and maximum level. limit is normal reduced by limitRatio of
        /// itself, so normal 10 with limitRatio 0.8 gives limit 2. rate is per day; it is converted
        /// to per second and multiplied by rateScale. Bad values throw after the fields are
        /// assigned: a non-positive normal, a limitRatio of 1 or more, or a non-positive scaled
        /// rate.
        /// </summary>
        public DecayingValue(double normal, double limitRatio, double rate, double recoveryScale, double rateScale)
        {
            this.recoveryScale = recoveryScale;
            this.normal = this.current = normal;
            this.limit = this.normal - limitRatio * this.normal;
            this.rateInSeconds = rateScale * rate / DecayingValue.SecondsPerDay;
            if (this.normal <= 0.0)
            {
                throw new global::Game.Systems.InvalidParameterException("myNormal must be positive: " + this.normal);
            }

            if (this.limit <= 0.0)
            {
                throw new global::Game.Systems.InvalidParameterException("myLimit must be positive: " + this.limit);
            }

            if (this.rateInSeconds <= 0.0)
            {
                throw new global::Game.Systems.InvalidParameterException("myRateInSeconds must be positive: " + this.rateInSeconds);
            }
        }

        public double GetCurrent()
        {
            return this.current;
        }

        public double GetNormal()
        {
            return this.normal;
        }

        public double GetLimit()
        {
            return this.limit;
        }

        public double GetRateInSeconds()
        {
            return this.rateInSeconds;
        }

        /// <summary>
        /// The fraction below normal: normal 10 with current 7.5 gives 0.25. It exceeds 1 if update
        /// drives current below zero.
        /// </summary>
        public double GetDepletion()
        {
            return (this.normal - this.current) / this.normal;
        }

        /// <summary>
        /// Subtracts time multiplied by the caller-supplied rate, with no lower clamp.
        /// </summary>
        public void update(double timeInSeconds, double rateInSeconds)
        {
            this.current -= timeInSeconds * rateInSeconds;
        }

        /// <summary>
        /// Multiplies amount by recoveryScale, then caps the result at normal, so this path never
        /// raises current above normal.
        /// </summary>
        public void Recover(double amount)
        {
            this.current += amount * this.recoveryScale;
            if (this.normal < this.current)
            {
                this.current = this.normal;
            }
        }
    }
}
