/*
 * Tests the built program end to end by talking to it through its console. Start launches it in a
 * fresh temporary folder, and a background task copies its output into a shared buffer. Until
 * reads that buffer from a moving cursor, so the prompts are checked in the order they appear.
 * Answer and Solve wait for a prompt and then write a reply. End closes the input, waits for the
 * program to exit with code 0 and returns the remaining output. Every test calls Start first,
 * because Dispose uses the process it creates.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Each test starts the built program in a new folder and answers it as a user would.
/// </summary>
public sealed class ProgramTests : IDisposable
{
	/// <summary>
	/// Answer waits for this text plus a newline, so it must match the program's prompt line
	/// exactly.
	/// </summary>
	private const string Table = "Таблица умножения Х1 - Х9? (ведите число от 0 до 9. 0 - вся таблица от Х1 до Х10)";

	/// <summary>
	/// The program runs with this folder as its working directory, so LogFile finds its log here.
	/// </summary>
	private readonly string folder = Directory.CreateTempSubdirectory().FullName;

	private Process process;

	private Task reader;

	private StringBuilder output;

	/// <summary>
	/// This is the buffer index just past the text that Until last returned; End slices from here.
	/// </summary>
	private int seen;

	private void Start()
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Program.dll"));
		info.WorkingDirectory = folder;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		process = Process.Start(info);
		output = new StringBuilder();
		seen = 0;
		StreamReader stream = process.StandardOutput;
		// Reading one character at a time, not whole lines, makes a problem that ends in "= ? "
		// with no newline visible while the program waits for the answer.
		reader = Task.Run(() =>
		{
			int c;
			while ((c = stream.Read()) >= 0)
			{
				// Until reads the buffer from the test thread at the same time.
				lock (output)
				{
					output.Append((char)c);
				}
			}
		});
	}

	// Returns the output from where the last call stopped up to and including text.
	private string Until(string text)
	{
		DateTime deadline = DateTime.Now.AddSeconds(10);
		while (true)
		{
			lock (output)
			{
				// Searching from seen skips earlier copies of a repeated prompt.
				int at = output.ToString().IndexOf(text, seen, StringComparison.Ordinal);
				if (at >= 0)
				{
					// For example, with seen at 5 and a two-character text found at 10, this
					// returns characters 5 to 11 and sets seen to 12.
					string part = output.ToString(seen, at + text.Length - seen);
					seen = at + text.Length;
					return part;
				}
				// After 10 seconds the assertion fails and shows the whole output so far.
				Assert.True(DateTime.Now < deadline, "No \"" + text + "\" in:\n" + output);
			}
			Thread.Sleep(10);
		}
	}

	private void Answer(string prompt, string reply)
	{
		Until(prompt + "\n");
		process.StandardInput.WriteLine(reply);
	}

	// Answers the next problem right or wrong on purpose; returns its factors and the feedback line.
	private (int, int, string) Solve(bool right)
	{
		// The two captured numbers are the factors of the problem.
		Match problem = Regex.Match(Until("= ? "), @"(\d+) х (\d+) = \? $");
		int a = int.Parse(problem.Groups[1].Value);
		int b = int.Parse(problem.Groups[2].Value);
		// A wrong answer is the product plus one, so 7 х 3 is answered 22.
		process.StandardInput.WriteLine(a * b + (right ? 0 : 1));
		return (a, b, Until("\n").Trim());
	}

	// Closes the input and returns what the program wrote after the last prompt read.
	private string End()
	{
		// With input closed, the program's next read finds no line and ends it with exit code 0.
		process.StandardInput.Close();
		Assert.True(process.WaitForExit(10000), "The program did not end.");
		Assert.Equal(0, process.ExitCode);
		// The reader must finish so that the buffer holds all the output before it is sliced.
		reader.Wait();
		return output.ToString(seen, output.Length - seen);
	}

	private string LogFile()
	{
		return Assert.Single(Directory.GetFiles(folder));
	}

	public void Dispose()
	{
		// A failed assertion can leave the program waiting for input.
		if (!process.HasExited)
		{
			process.Kill();
		}
		Directory.Delete(folder, true);
	}

	[Fact]
	public void QuitAtTheStart()
	{
		Start();
		// The reply in mixed case must count as "no", and the program must write no log.
		Answer("(да/нет)", "НеТ");
		Assert.EndsWith("До свиданья!\n", End());
		Assert.Empty(Directory.GetFiles(folder));
	}

	[Fact]
	public void DrillOnOneTable()
	{
		Start();
		Answer("(да/нет)", "да");
		Answer(Table, "7");
		Answer("Сколько примеров?", "3");
		for (int n = 0; n < 3; n++)
		{
			(int a, int b, string feedback) = Solve(n < 2);
			Assert.True(a == 7 || b == 7);
			Assert.Equal(n < 2 ? "Правильно!" : "Ошибка! Правильный ответ - " + a * b, feedback);
		}
		Assert.Equal("Решено 3 примеров. Из них 2 - правильно. Ошибок - 1. Оценка - 4.", Until("\n").Trim());
		Answer("Заканчиваем? (да/нет)", "да");
		Assert.Equal("Пока!\n", End());
	}

	[Fact]
	public void TableOutsideTheRangeThenTheWholeTable()
	{
		Start();
		Answer("(да/нет)", "да");
		Answer(Table, "12");
		Assert.Equal("Введите число от 0 до 9! (0 - вся таблица от Х1 до Х10)\n", Until("\n"));
		Answer(Table, "0");
		Answer("Сколько примеров?", "6");
		for (int n = 0; n < 6; n++)
		{
			(int a, int b, string feedback) = Solve(n != 0);
			Assert.InRange(a, 0, 10);
			Assert.InRange(b, 0, 10);
			Assert.Equal(n != 0 ? "Правильно!" : "Ошибка! Правильный ответ - " + a * b, feedback);
		}
		Assert.Equal("Решено 6 примеров. Из них 5 - правильно. Ошибок - 1. Оценка - 5.", Until("\n").Trim());
	}

	[Fact]
	public void LogOfEachSession()
	{
		Start();
		Answer("(да/нет)", "да");
		Answer(Table, "4");
		Answer("Сколько примеров?", "16");
		// Enough problems that each order of the factors is likely answered both right and wrong.
		string problems = "";
		for (int n = 1; n <= 16; n++)
		{
			(int a, int b, _) = Solve(n % 2 == 0);
			// This builds the expected log line as a regex: odd n was answered wrong and is shown
			// with " -", even n with " +". For n=3 and 4 x 6 it gives "3\) 4 x 6 = 25  -".
			problems += n + "\\) " + a + " x " + b + " = " + (a * b + n % 2) + (n % 2 == 0 ? "  \\+\n" : "  -\n");
		}
		Answer("Заканчиваем? (да/нет)", "да");
		End();
		string first = File.ReadAllText(LogFile());
		Assert.EndsWith("c:\\обучалка.log", LogFile());
		Assert.Matches(@"^Дата: \d+/\d+/\d{4}, \w+\.\nВремя: \d+:\d+:\d+\.\d+\nСчитаем умножение на 4 \(0 - вся таблица\)\nПримеров - 16\n\n" + problems
			+ @"\nВремя: \d+:\d+:\d+\.\d+\nРешено 16 примеров. Из них 8 - правильно. Ошибок - 8. Оценка - 3.\n\n$", first);
		// A second run in the same folder must append to the log and leave the first session's
		// text as its prefix.
		Start();
		Answer("(да/нет)", "да");
		Answer(Table, "5");
		// A session of zero problems is still logged.
		Answer("Сколько примеров?", "0");
		End();
		string both = File.ReadAllText(LogFile());
		Assert.StartsWith(first, both);
		Assert.Contains("Считаем умножение на 5 (0 - вся таблица)\nПримеров - 0\n", both.Substring(first.Length));
	}

	[Fact]
	public void AnotherSessionStartsItsCountAgain()
	{
		Start();
		Answer("(да/нет)", "да");
		Answer(Table, "2");
		Answer("Сколько примеров?", "1");
		Solve(true);
		Assert.Equal("Решено 1 примеров. Из них 1 - правильно. Ошибок - 0. Оценка - 5.", Until("\n").Trim());
		Answer("Заканчиваем? (да/нет)", "нет");
		Answer(Table, "3");
		Answer("Сколько примеров?", "0");
		// The counts start again after "нет", and zero problems give grade 0.
		Assert.Equal("Решено 0 примеров. Из них 0 - правильно. Ошибок - 0. Оценка - 0.", Until("\n").Trim());
		// Any reply other than "нет" also ends the program.
		Answer("Заканчиваем? (да/нет)", "ладно");
		Assert.Equal("Пока!\n", End());
	}
}
