/*
 * Renders a Text string containing simple anchor markup into a TextBlock as plain Run and
 * Hyperlink inlines. Two dependency properties drive it. A Text change clears and rebuilds every
 * inline, while a ClickCommand change only fills in hyperlinks that have no command yet. Building
 * needs an attached TextBlock, so OnAttached repeats the build for any Text set earlier. Parsing
 * splits the string on angle brackets and walks the pieces, with hlink and hlinkText holding the
 * state of the link currently open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CamtasiaBA.AttachedBehaviors
{
    class FormatTextBlockHyperlinksBehavior :
        Behavior<TextBlock>
    {
        /// <summary>
        /// The default is the empty string, so a behavior with no Text builds no inlines.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register( "Text", typeof( string ),
                typeof( FormatTextBlockHyperlinksBehavior ),
                new PropertyMetadata( "", OnTextChanged ) );

        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.Register( "ClickCommand", typeof(ICommand ),
                typeof( FormatTextBlockHyperlinksBehavior ),
                new PropertyMetadata(null, OnClickCommandChanged ) );


        /// <summary>
        /// OnTextChanged drops changes that arrive before attachment, so the inlines are built here
        /// from whatever Text holds now.
        /// </summary>
        protected override void OnAttached()
        {
            if( AssociatedObject != null )
            {
                AssociatedObject.Text = string.Empty;
                ConstructInlines( this, AssociatedObject.Inlines, this.Text );
            }
        }

        public string Text
        {
            get { return (string)GetValue( TextProperty ); }
            set { SetValue( TextProperty, value ); }
        }

        private static void OnTextChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            var behavior = d as FormatTextBlockHyperlinksBehavior;
            var textBlock = behavior?.AssociatedObject;

            if( textBlock != null )
            {
                ConstructInlines(behavior, textBlock.Inlines, (string)e.NewValue );
            }
        }

        public ICommand ClickCommand
        {
            get { return (ICommand)GetValue( ClickCommandProperty ); }
            set { SetValue( ClickCommandProperty, value ); }
        }

        private static void OnClickCommandChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            var textBlock = ( d as FormatTextBlockHyperlinksBehavior )?.AssociatedObject;
            if( textBlock == null )
            {
                return;
            }

            UpdateHyperlinkCommands(textBlock.Inlines, (ICommand)e.NewValue );
            return;
        }

        private static void UpdateHyperlinkCommands(
            IEnumerable<Inline> inlineCollection,
            ICommand command )
        {
            if( inlineCollection == null )
            {
                return;
            }

            // Only top-level hyperlinks without a command are touched, so a hyperlink that already
            // has a command keeps it when ClickCommand changes.
            var query = from inline in inlineCollection.OfType<Hyperlink>()
                        where inline.Command == null
                        select inline;

            foreach( var hyperlink in query )
            {
                hyperlink.Command = command;
            }
        }

        private static void ConstructInlines( FormatTextBlockHyperlinksBehavior behavior, InlineCollection inlineCollection, string text )
        {
            inlineCollection.Clear();
            behavior.AssociatedObject.Text = string.Empty;

            if( string.IsNullOrEmpty( text ) )
            {
                return;
            }

            string hlink = string.Empty;
            string hlinkText = string.Empty;

            var textSegments = text.Split( new[] { '<', '>' } );

            foreach( var segment in textSegments )
            {
                if( segment.Contains( "href=") )
                {
                    hlink = GetHyperlink( segment );
                    // Link text is reset so that a tag closed with nothing in between produces an
                    // empty run rather than a hyperlink.
                    hlinkText = null;
                }
                else if( segment.Equals( "/a" ) )
                {
                    AddHyperlinkToCollection( hlink, hlinkText, behavior.ClickCommand, inlineCollection );
                    // Resetting hlink sends the pieces that follow back to plain runs.
                    hlink = null;
                    hlinkText = null;
                }
                else if( !string.IsNullOrEmpty( hlink ) )
                {
                    // Each piece between the opening tag and /a overwrites the text, so only the
                    // last one is kept.
                    hlinkText = segment;
                }
                else
                {
                    inlineCollection.Add( new Run( segment ) );
                }
            }
        }

        /// <summary>
        /// Splits on both quote kinds and requires exactly two non-empty parts, the prefix and the
        /// value: a href='u' gives u, while an unquoted value or an extra quoted attribute gives
        /// the empty string, so that link's text becomes plain runs.
        /// </summary>
        private static string GetHyperlink( string segment )
        {
            string[] splitSegment = segment.Split( new[] { '"', '\'' },
                StringSplitOptions.RemoveEmptyEntries );
            if( splitSegment.Length != 2 )
            {
                return string.Empty;
            }

            return splitSegment[ 1 ];
        }

        private static void AddHyperlinkToCollection(
            string hlink,
            string hlinkText,
            ICommand command,
            ICollection<Inline> inlineCollection )
        {
            var hlinkRun = new Run( hlinkText );
            // Without both a target and text, or with a target that is not an absolute URI, the
            // text is added as a plain run; a null text gives an empty run.
            Uri uri;
            if( string.IsNullOrEmpty( hlink ) || string.IsNullOrEmpty( hlinkText ) || !Uri.TryCreate( hlink, UriKind.Absolute, out uri ) )
            {
                inlineCollection.Add( hlinkRun );
                return;
            }

            // The raw href string, not the parsed Uri, is passed as the command parameter.
            Hyperlink hlinkRunHyperlink =
                new Hyperlink( hlinkRun ) { NavigateUri = uri, Command = command, CommandParameter = hlink };
            inlineCollection.Add( hlinkRunHyperlink );
        }
    }
}
