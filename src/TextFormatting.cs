/*
 * Lets a TextBlock show text with numbered placeholders such as {0} filled by arbitrary inline
 * elements, through two attached properties: a format string and a collection of inlines. Setting
 * either property calls SetTextBlockInlines, which reads both values back, splits the string at
 * each placeholder and rebuilds the TextBlock's inlines as text runs with the collection's
 * elements placed between them. Both properties need to be set for placeholders to be filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NeverTranslateNS;

namespace CamtasiaBA
{
    /// <summary>
    /// This class allows you to do run-level formatting and placeholder elements INSIDE a TextBlock. All you need to do is bind
    /// FormattedText *and* Inlines.
    /// </summary>
    public class TextFormatting
    {
        /// <summary>
        /// Registered with TextBlock as owner and AffectsMeasure, so assigning a new collection
        /// re-runs layout and rebuilds the content.
        /// </summary>
        private static readonly DependencyProperty InlinesProperty =
            DependencyProperty.RegisterAttached(NeverTranslateClass.NeverTranslate("Inlines"), typeof (ObservableCollection<Inline>), typeof (TextBlock),
                new FrameworkPropertyMetadata(new ObservableCollection<Inline>(), FrameworkPropertyMetadataOptions.AffectsMeasure, OnInlinesPropertyChanged));

        public static void SetInlines(DependencyObject textBlock, ObservableCollection<Inline> inlines)
        {
            textBlock.SetValue(InlinesProperty, inlines);
        }

        public static ObservableCollection<Inline> GetInlines(DependencyObject textBlock)
        {
            return (ObservableCollection<Inline>) textBlock.GetValue(InlinesProperty);
        }

        private static void OnInlinesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }
            SetTextBlockInlines(textBlock);
        }

        private static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.RegisterAttached(NeverTranslateClass.NeverTranslate("FormattedText"), typeof (string), typeof (TextBlock),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure, OnFormattedTextPropertyChanged));

        public static void SetFormattedText(DependencyObject textBlock, string value)
        {
            textBlock.SetValue(FormattedTextProperty, value);
        }

        public static string GetFormattedText(DependencyObject textBlock)
        {
            return (string) textBlock.GetValue(FormattedTextProperty);
        }

        private static void OnFormattedTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
            {
                return;
            }
            SetTextBlockInlines(textBlock);
        }

        private static void SetTextBlockInlines(TextBlock textBlock)
        {
            string formatted = GetFormattedText(textBlock);
            ObservableCollection<Inline> inlines = GetInlines(textBlock);
            // The digits are only used to find the split points. Inlines are inserted in
            // collection order, not by placeholder number.
            IEnumerable<string> regexMatches = Regex.Matches(formatted, NeverTranslateClass.NeverTranslate(@"\{\d+\}")).Cast<Match>().Select(match => match.Value);
            // The check matters because Split with an empty separator array splits on whitespace
            // instead of leaving the text whole.
            string[] splitText = regexMatches.Any() ? formatted.Split(regexMatches.ToArray(), StringSplitOptions.None) : new[] { formatted };
            IEnumerable<Run> runs = splitText.Select(item => new Run(item));

            // Clearing first makes each change replace the content rather than append to it.
            textBlock.Inlines.Clear();
            int i = 0;
            foreach (Run run in runs)
            {
                textBlock.Inlines.Add(run);
                // For "Click {0} to {1}" the pieces are "Click ", " to " and "", giving Run,
                // inline 0, Run, inline 1, Run. Surplus inlines are ignored, and placeholders with
                // no matching inline simply vanish.
                if (inlines.Count > i && i < splitText.Length - 1)
                {
                    textBlock.Inlines.Add(inlines[i++]);
                }
            }
        }
    }
}
