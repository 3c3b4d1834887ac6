/*
 * Collects registered exceptions into two lists: one holds every exception ever registered, and
 * the other holds new ones until clearExceptions empties it. When game mode rules allow, each
 * distinct failure is also mailed to developers once.
 */
using System;
using System.Collections.Generic;
using ni.game.based;
using ni.utils.mail;
using TweenEditor;

namespace ni.core
{
    public class ErrorManager 
    {
        private readonly List<Exception> myNewExceptions = new List<Exception>();
        private readonly List<Exception> myAllExceptions = new List<Exception>();

        public void registerException(Exception exception, string contextMessage = "")
        {
            myNewExceptions.Add(exception);
            myAllExceptions.Add(exception);

            if (GameModeRules.sendErrors())
            {
                // Level -1 marks that no level object exists when the exception is registered.
                int levelNum = LevelObject.getLevelObject() != null 
                    ? LevelObject.getLevelObject().getLevelNum() 
                    : -1;
                string strDescription 
                    = "Level=" + levelNum 
                    + "\n" + exception.Message 
                    + "\n" + exception.StackTrace 
                    + "\n" + exception.GetType().ToString()
                    + "\n"
                    ;
                // Deduplication keys on the description without contextMessage, so the same
                // exception from the same level is mailed once even when it is reported with
                // different context.
                if (!mySentExceptions.Contains(strDescription))
                {
                    MailSender.sendExceptionToDevelopers(strDescription + contextMessage);
                    mySentExceptions.Add(strDescription);
                }
            }
        }

        public void addException(Exception exception, string contextMessage, string solution)
        {
            registerException(exception, contextMessage);
        }

        public List<Exception> getAllExceptions() => myAllExceptions;
        public List<Exception> getNewExceptions() => myNewExceptions;

        /// <summary>
        /// Only the new list is emptied; getAllExceptions still returns everything registered.
        /// </summary>
        public void clearExceptions()
        {
            myNewExceptions.Clear();
        }

        private HashSet<string> mySentExceptions = new HashSet<string>();
    }
}
