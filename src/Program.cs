/// <summary>
/// Runs the whole drill from _Main. All state lives in static Primitive fields, so values such as
/// answer and correct carry over from one session to the next unless they are reset.
/// </summary>
internal sealed class _SmallBasicProgram
{
	/// <summary>
	/// Holds the latest typed reply: text at the yes/no prompts and a number during each example,
	/// so each read replaces the previous kind of value.
	/// </summary>
	private static global::Microsoft.SmallBasic.Library.Primitive answer;

	/// <summary>
	/// The table the user picks, from 0 to 9. With 0, each example draws a random left operand
	/// instead of using a fixed one.
	/// </summary>
	private static global::Microsoft.SmallBasic.Library.Primitive multiplier;

	private static global::Microsoft.SmallBasic.Library.Primitive total;

	/// <summary>
	/// Counts the correct replies in the current session. It feeds both the error count (total
	/// minus correct) and the grade.
	/// </summary>
	private static global::Microsoft.SmallBasic.Library.Primitive correct;

	private static global::Microsoft.SmallBasic.Library.Primitive i;

	private static global::Microsoft.SmallBasic.Library.Primitive left;

	private static global::Microsoft.SmallBasic.Library.Primitive right;

	private static global::Microsoft.SmallBasic.Library.Primitive product;

	/// <summary>
	/// A random value from 1 to 4 that decides which factor is shown first. Values 1 and 2 put left
	/// first.
	/// </summary>
	private static global::Microsoft.SmallBasic.Library.Primitive order;

	/// <summary>
	/// A plus or minus sign written after each logged example, recording whether the reply matched
	/// product.
	/// </summary>
	private static global::Microsoft.SmallBasic.Library.Primitive mark;

	internal static void _Main()
	{
		global::Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
		global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Программа 'Обучалка 2.1' Таблица умножения");
		global::Microsoft.SmallBasic.Library.TextWindow.WriteLine(" ");
		global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Привет, будем повторять таблицу умножения? (да/нет)");
		// The reply is read as text so the comparisons below can match each spelling of it.
		answer = global::Microsoft.SmallBasic.Library.TextWindow.Read();
		// The test matches all eight upper/lower case mixes of the three-letter "no" word. Any
		// other text, including a reply with extra spaces, does not match.
		if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(answer == "нет", answer == "НЕТ"), answer == "Нет"), answer == "нЕт"), answer == "неТ"), answer == "НЕт"), answer == "нЕТ"), answer == "НеТ")))
		{
			global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("До свиданья!");
			global::Microsoft.SmallBasic.Library.Program.End();
		}
		else if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(answer == "Да", answer == "ДА"), answer == "да"), answer == "дА")))
		{
			// Only the four case mixes of "yes" print the start message. A reply that is neither
			// yes nor no still goes on to the drill below, just without this message.
			global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Начинаем!");
		}
		do
		{
			while (true)
			{
				global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Таблица умножения Х1 - Х9? (ведите число от 0 до 9. 0 - вся таблица от Х1 до Х10)");
				multiplier = global::Microsoft.SmallBasic.Library.TextWindow.ReadNumber();
				// Values below 0 or above 9 are rejected and the prompt repeats. The loop exits
				// only once an in-range number is read.
				if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(global::Microsoft.SmallBasic.Library.Primitive.op_Or(multiplier < 0.0, multiplier > 9.0)))
				{
					global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Введите число от 0 до 9! (0 - вся таблица от Х1 до Х10)");
					continue;
				}
				break;
			}
			global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Сколько примеров?");
			// The example count is not range-checked. With total 0 or less, the example loop below
			// never runs.
			total = global::Microsoft.SmallBasic.Library.TextWindow.ReadNumber();
			// The correct-answer count is reset for each session, because it is a static field
			// shared across sessions.
			correct = 0.0;
			// Writes the session header to the log: date, weekday, start time, chosen table and
			// example count, then a blank separator line. Each AppendContents call adds to the end
			// of the fixed log file, so earlier sessions stay in it.
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "Дата: " + global::Microsoft.SmallBasic.Library.Clock.Day + "/" + global::Microsoft.SmallBasic.Library.Clock.Month + "/" + global::Microsoft.SmallBasic.Library.Clock.Year + ", " + global::Microsoft.SmallBasic.Library.Clock.WeekDay + ".");
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "Время: " + global::Microsoft.SmallBasic.Library.Clock.Hour + ":" + global::Microsoft.SmallBasic.Library.Clock.Minute + ":" + global::Microsoft.SmallBasic.Library.Clock.Second + "." + global::Microsoft.SmallBasic.Library.Clock.Millisecond);
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "Считаем умножение на " + multiplier + " (0 - вся таблица)");
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "Примеров - " + total);
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "");
			// i runs from 1 up to total, so a total of 5 gives examples numbered 1 through 5.
			for (i = 1.0; global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= total); i += 1.0)
			{
				if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(multiplier == 0.0))
				{
					// GetRandomNumber(11) yields a whole number from 1 to 11, so after subtracting
					// 1 the operand lies in 0..10. For example, 11 gives 10 and 1 gives 0. Floor
					// leaves whole numbers unchanged.
					left = global::Microsoft.SmallBasic.Library.Math.Floor(global::Microsoft.SmallBasic.Library.Math.GetRandomNumber(10.0 + 1.0)) - 1.0;
				}
				else
				{
					left = multiplier;
				}
				// The other factor is drawn the same way for every table, so it also ranges from 0
				// to 10.
				right = global::Microsoft.SmallBasic.Library.Math.Floor(global::Microsoft.SmallBasic.Library.Math.GetRandomNumber(10.0 + 1.0)) - 1.0;
				// product is computed once and holds for both display orders, since swapping the
				// factors does not change it.
				product = left * right;
				order = global::Microsoft.SmallBasic.Library.Math.GetRandomNumber(4.0);
				// GetRandomNumber(4) gives 1 to 4, so about half the examples show left first and
				// half show right first.
				if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(order <= 2.0))
				{
					global::Microsoft.SmallBasic.Library.TextWindow.Write(i + ")  " + left + " х " + right + " = ? ");
					answer = global::Microsoft.SmallBasic.Library.TextWindow.ReadNumber();
					// The match is tested twice: first here to set the log mark, then after
					// logging to print feedback and count a correct reply. The log line is
					// therefore written before the on-screen verdict.
					if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(answer == product))
					{
						mark = "+";
					}
					else
					{
						mark = "-";
					}
					global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", i + ") " + left + " x " + right + " = " + answer + "  " + mark);
					if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(answer == product))
					{
						global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Правильно!");
						// Only this check raises correct, so each example adds at most one.
						correct += 1.0;
					}
					else
					{
						global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Ошибка! Правильный ответ - " + product);
					}
				}
				else
				{
					// The same steps as the other branch, with the factors swapped in the prompt
					// and in the log line. product and grading are unchanged.
					global::Microsoft.SmallBasic.Library.TextWindow.Write(i + ")  " + right + " х " + left + " = ? ");
					answer = global::Microsoft.SmallBasic.Library.TextWindow.ReadNumber();
					if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(answer == product))
					{
						mark = "+";
					}
					else
					{
						mark = "-";
					}
					global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", i + ") " + right + " x " + left + " = " + answer + "  " + mark);
					if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(answer == product))
					{
						global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Правильно!");
						correct += 1.0;
					}
					else
					{
						global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Ошибка! Правильный ответ - " + product);
					}
				}
			}
			// Writes the session footer: a blank line, the finish time and the summary. With the
			// start time in the header, it brackets the session.
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "");
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "Время: " + global::Microsoft.SmallBasic.Library.Clock.Hour + ":" + global::Microsoft.SmallBasic.Library.Clock.Minute + ":" + global::Microsoft.SmallBasic.Library.Clock.Second + "." + global::Microsoft.SmallBasic.Library.Clock.Millisecond);
			// The grade scales the share of correct replies to 5 and rounds up. For example, 7
			// correct of 10 gives 3.5, shown as 4, and 0 correct gives 0.
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "Решено " + total + " примеров. Из них " + correct + " - правильно. Ошибок - " + (total - correct) + ". Оценка - " + global::Microsoft.SmallBasic.Library.Math.Ceiling(correct * 5.0 / total) + ".");
			global::Microsoft.SmallBasic.Library.File.AppendContents("c:\\обучалка.log", "");
			// Shows the same summary text as the log line on screen.
			global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Решено " + total + " примеров. Из них " + correct + " - правильно. Ошибок - " + (total - correct) + ". Оценка - " + global::Microsoft.SmallBasic.Library.Math.Ceiling(correct * 5.0 / total) + ".");
			global::Microsoft.SmallBasic.Library.TextWindow.WriteLine(" ");
			global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Заканчиваем? (да/нет)");
			// This read overwrites the last numeric reply so the loop test sees the new text. Only
			// a case mix of "no" to the finish question starts another session; any other reply
			// ends the loop.
			answer = global::Microsoft.SmallBasic.Library.TextWindow.Read();
		}
		while (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(global::Microsoft.SmallBasic.Library.Primitive.op_Or(answer == "нет", answer == "НЕТ"), answer == "Нет"), answer == "нЕт"), answer == "неТ"), answer == "НЕт"), answer == "нЕТ"), answer == "НеТ")));
		// Reached after any reply other than "no" to the finish question.
		global::Microsoft.SmallBasic.Library.TextWindow.WriteLine("Пока!");
		global::Microsoft.SmallBasic.Library.Program.End();
		global::Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
		global::Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
	}
}
