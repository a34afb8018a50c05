using System;

//Usage : varName.SetValue(TweakingValues.Key, (type)value);

namespace TweakConsole
{
    //the 'lock' system.
    static class TweakingValues
    {
        /// <summary>
        /// SetValue takes effect only when this constant is passed. Any other number makes it
        /// return with no change and no error.
        /// </summary>
        internal const int Key = 384278;
    }

    //delegate for calling XBOX CONSOLE functions.
    public delegate void ConsoleDelegate(string parameters);

    //abstract means that it is just a 'core' of what you are actually using.  It lets the programmer
    //know what functionality the 'Tweakable' class has no matter what the type.
    public abstract class Tweakable
    {
        /// <summary>
        /// Returns the boxed current value; its ToString supplies the "Name = value" text in the
        /// console's suggestion list.
        /// </summary>
        internal abstract object GetValue();

        //name of the tweakable
        internal string Name { get; set; }
    }
    /// <summary>
    /// Pattern shared by every Tweak type below. Constructing one registers it with GameConsole for
    /// the life of the program, under a name that must be unique ignoring case and surrounding
    /// spaces, or the constructor throws. Value can be read anywhere but is written only through
    /// SetValue or a subclass.
    /// </summary>
    public class TweakInt16 : Tweakable
    {
        public Int16 Value { get; protected set; }

        public TweakInt16(string name, Int16 value)
        {
            Name = name;
            Value = value;
            // Registration comes last because AddTweakable reads Name and GetValue(). Changing
            // Name afterwards does not re-key the registration.
            GameConsole.AddTweakable(this);
        }
        
        //for allowing an Int16 variable = TweakInt16Var.
        public static implicit operator Int16(TweakInt16 value1)
        {
            // Converting a null TweakInt16 throws NullReferenceException.
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue,Int16 value)
        {
            // A wrong lock value is ignored without any signal.
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }
    /// <summary>
    /// Same pattern as TweakInt16; the console fills it through Int32.Parse.
    /// </summary>
    public class TweakInt32 : Tweakable
    {
        public Int32 Value { get; protected set; }

        public TweakInt32(string name, Int32 value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an Int32 variable = TweakInt32Var.
        public static implicit operator Int32(TweakInt32 value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, Int32 value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }
    public class TweakInt64 : Tweakable
    {
        public Int64 Value { get; protected set; }

        public TweakInt64(string name, Int64 value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an Int64 variable = TweakInt64Var.
        public static implicit operator Int64(TweakInt64 value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, Int64 value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }

    /// <summary>
    /// The console's UInt16.Parse throws on text such as "-1", so a negative entry leaves the value
    /// unchanged.
    /// </summary>
    public class TweakUInt16 : Tweakable
    {
        public UInt16 Value { get; protected set; }

        public TweakUInt16(string name, UInt16 value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an UInt16 variable = TweakUInt16Var.
        public static implicit operator UInt16(TweakUInt16 value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, UInt16 value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }
    public class TweakUInt32 : Tweakable
    {
        public UInt32 Value { get; protected set; }

        public TweakUInt32(string name, UInt32 value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an UInt32 variable = TweakUInt32Var.
        public static implicit operator UInt32(TweakUInt32 value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, UInt32 value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }
    public class TweakUInt64 : Tweakable
    {
        public UInt64 Value { get; protected set; }

        public TweakUInt64(string name, UInt64 value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an UInt64 variable = TweakUInt64Var.
        public static implicit operator UInt64(TweakUInt64 value1)
        {
            return value1.Value;
        }
        
        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, UInt64 value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }

    /// <summary>
    /// Stored at single precision, so "0.1" is kept as the nearest float.
    /// </summary>
    public class TweakFloat : Tweakable
    {
        public float Value { get; protected set; }

        public TweakFloat(string name, float value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an Single (a.k.a float) variable = TweakFloatVar.
        public static implicit operator float(TweakFloat value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, float value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }
    public class TweakDouble : Tweakable
    {
        public Double Value { get; protected set; }

        public TweakDouble(string name, Double value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }

        //for allowing an Double variable = TweakDoubleVar.
        public static implicit operator Double(TweakDouble value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, Double value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }

    /// <summary>
    /// The console's Boolean.Parse accepts only "true" or "false", in any case; any other text
    /// leaves the value unchanged.
    /// </summary>
    public class TweakBoolean : Tweakable
    {
        public Boolean Value { get; protected set; }

        public TweakBoolean(string name, Boolean value)
        {
            Name = name;
            Value = value;
            GameConsole.AddTweakable(this);
        }
        //for allowing an Boolean variable = TweakBooleanVar.
        public static implicit operator Boolean(TweakBoolean value1)
        {
            return value1.Value;
        }

        //set the value only while the key is "in". This makes the console functionality possible.
        internal void SetValue(int LockValue, Boolean value)
        {
            if (LockValue == TweakingValues.Key)
            {
                Value = value;
            }
        }

        internal override object GetValue()
        {
            return Value;
        }
    }
}
