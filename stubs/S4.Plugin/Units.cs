// Stand-in for the S4 host: the unit system the user has chosen for showing values.
using System;

namespace S4.Plugin.Units
{
    public interface IMassUnit
    {
        string Symbol { get; }

        /// <summary>The mass, given in kilograms, as a number in this unit.</summary>
        string ToFormattedUnitString(double kilograms);
    }

    public interface IUnitSystem
    {
        IMassUnit CurrentDefaultMass { get; }
        event Action Changed;
    }

    public class MassUnit : IMassUnit
    {
        private readonly double _unitsPerKilogram;

        public MassUnit(string symbol, double unitsPerKilogram)
        {
            Symbol = symbol;
            _unitsPerKilogram = unitsPerKilogram;
        }

        public string Symbol { get; }

        public string ToFormattedUnitString(double kilograms)
        {
            return (kilograms * _unitsPerKilogram).ToString("0.0");
        }
    }

    public class UnitSystem : IUnitSystem
    {
        private IMassUnit _currentDefaultMass;

        public UnitSystem(IMassUnit currentDefaultMass)
        {
            _currentDefaultMass = currentDefaultMass;
        }

        public IMassUnit CurrentDefaultMass
        {
            get { return _currentDefaultMass; }
            set
            {
                _currentDefaultMass = value;
                Changed?.Invoke();
            }
        }

        public event Action Changed;
    }
}
