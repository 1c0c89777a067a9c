// Stand-in for Microsoft's SmallBasicLibrary, which no package registry serves: only the members that
// src/Program.cs calls, written from how Program.cs uses them, working on the console.
using System;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
	/// <summary>
	/// A value held as text. It is a number when the text reads as a decimal number.
	/// </summary>
	public struct Primitive
	{
		private readonly string text;

		private Primitive(string text)
		{
			this.text = text;
		}

		public static implicit operator Primitive(string text)
		{
			return new Primitive(text);
		}

		public static implicit operator Primitive(double number)
		{
			return new Primitive(number.ToString(CultureInfo.InvariantCulture));
		}

		internal bool IsNumber(out double number)
		{
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		// A text that is no number counts as 0.
		internal double Number
		{
			get
			{
				IsNumber(out double number);
				return number;
			}
		}

		private static Primitive FromBoolean(bool value)
		{
			return value ? "True" : "False";
		}

		public static bool ConvertToBoolean(Primitive value)
		{
			return value.text == "True";
		}

		public static Primitive op_Or(Primitive left, Primitive right)
		{
			return FromBoolean(ConvertToBoolean(left) || ConvertToBoolean(right));
		}

		public static Primitive operator +(Primitive left, Primitive right)
		{
			if (left.IsNumber(out double a) && right.IsNumber(out double b))
			{
				return a + b;
			}
			return left.ToString() + right.ToString();
		}

		public static Primitive operator -(Primitive left, Primitive right)
		{
			return left.Number - right.Number;
		}

		public static Primitive operator *(Primitive left, Primitive right)
		{
			return left.Number * right.Number;
		}

		// A division by zero gives 0, so that a session of no problems still gets its grade.
		public static Primitive operator /(Primitive left, Primitive right)
		{
			return right.Number == 0.0 ? 0.0 : left.Number / right.Number;
		}

		public static Primitive operator ==(Primitive left, Primitive right)
		{
			if (left.IsNumber(out double a) && right.IsNumber(out double b))
			{
				return FromBoolean(a == b);
			}
			return FromBoolean(left.ToString() == right.ToString());
		}

		public static Primitive operator !=(Primitive left, Primitive right)
		{
			return FromBoolean(!ConvertToBoolean(left == right));
		}

		public static Primitive operator <(Primitive left, Primitive right)
		{
			return FromBoolean(left.Number < right.Number);
		}

		public static Primitive operator >(Primitive left, Primitive right)
		{
			return FromBoolean(left.Number > right.Number);
		}

		public static Primitive operator <=(Primitive left, Primitive right)
		{
			return FromBoolean(left.Number <= right.Number);
		}

		public static Primitive operator >=(Primitive left, Primitive right)
		{
			return FromBoolean(left.Number >= right.Number);
		}

		public override bool Equals(object obj)
		{
			return obj is Primitive other && ConvertToBoolean(this == other);
		}

		public override int GetHashCode()
		{
			return IsNumber(out double number) ? number.GetHashCode() : ToString().GetHashCode();
		}

		public override string ToString()
		{
			return text ?? "";
		}
	}

	public static class TextWindow
	{
		public static void WriteLine(Primitive data)
		{
			Console.WriteLine(data.ToString());
		}

		public static void Write(Primitive data)
		{
			Console.Write(data.ToString());
		}

		// When standard input has ended, the program ends as Program.End does.
		public static Primitive Read()
		{
			string line = Console.ReadLine();
			if (line == null)
			{
				Program.End();
			}
			return line;
		}

		// Lines that are no number are passed over.
		public static Primitive ReadNumber()
		{
			while (true)
			{
				if (Read().IsNumber(out double number))
				{
					return number;
				}
			}
		}

		public static void PauseIfVisible()
		{
			Console.WriteLine("Press Enter to continue...");
			Console.ReadLine();
		}
	}

	public static class Program
	{
		public static void End()
		{
			Environment.Exit(0);
		}
	}

	public static class File
	{
		public static void AppendContents(Primitive filePath, Primitive contents)
		{
			System.IO.File.AppendAllText(filePath.ToString(), contents.ToString() + Environment.NewLine);
		}
	}

	/// <summary>
	/// The local time now.
	/// </summary>
	public static class Clock
	{
		public static Primitive Day
		{
			get
			{
				return DateTime.Now.Day;
			}
		}

		public static Primitive Month
		{
			get
			{
				return DateTime.Now.Month;
			}
		}

		public static Primitive Year
		{
			get
			{
				return DateTime.Now.Year;
			}
		}

		public static Primitive WeekDay
		{
			get
			{
				return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek);
			}
		}

		public static Primitive Hour
		{
			get
			{
				return DateTime.Now.Hour;
			}
		}

		public static Primitive Minute
		{
			get
			{
				return DateTime.Now.Minute;
			}
		}

		public static Primitive Second
		{
			get
			{
				return DateTime.Now.Second;
			}
		}

		public static Primitive Millisecond
		{
			get
			{
				return DateTime.Now.Millisecond;
			}
		}
	}

	public static class Math
	{
		private static readonly Random random = new Random();

		public static Primitive Floor(Primitive number)
		{
			return System.Math.Floor(number.Number);
		}

		public static Primitive Ceiling(Primitive number)
		{
			return System.Math.Ceiling(number.Number);
		}

		// A whole number from 1 to max, both included.
		public static Primitive GetRandomNumber(Primitive max)
		{
			return random.Next(1, (int)max.Number + 1);
		}
	}

	namespace Internal
	{
		public static class SmallBasicApplication
		{
			// UTF-8 both ways, so that the Russian text reads and shows right on any terminal.
			public static void BeginProgram()
			{
				Console.InputEncoding = System.Text.Encoding.UTF8;
				Console.OutputEncoding = System.Text.Encoding.UTF8;
			}

			public static void EndProgram()
			{
				Program.End();
			}
		}
	}
}
