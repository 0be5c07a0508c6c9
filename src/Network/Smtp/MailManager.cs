/*
 * Sends email over SMTP in two ways. Instance use queues messages: SendEmail builds a MailMessage
 * with the configured sender and adds it to a locked list. Run loops until Terminate clears the
 * running flag, sending and removing queued messages with the single SmtpClient made in the
 * constructor, so it blocks whichever thread calls it. The static testEmailSettings overloads
 * instead send one message at once with a new client, optionally with file attachments, and let
 * any error reach the caller; the static SendEmail just calls one of them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Net.Mime;

using TorveTia.ValraDex;
using TorveTia.ValraDex.Log;
using TorveTia.ValraDex.Text;

namespace TorveTia.ValraDex.Network.Smtp
{
    public class MailManager
    {
        private String SmtpHost { get; set; }
        private int SmtpPort { get; set; }
        private String SmtpUsername { get; set; }
        private String SmtpPassword { get; set; }
        private String MailFrom { get; set; }
        /// <summary>
        /// Shared between threads calling SendEmail and the thread running Run; reads and writes of
        /// its items lock on the list itself.
        /// </summary>
        private List<MailMessage> mailBuffer = new List<MailMessage>();
        private SmtpClient smtpClient;
        /// <summary>
        /// Volatile so that a Terminate call on another thread is seen by the Run loop, which then
        /// stops after its current sleep and send pass.
        /// </summary>
        private volatile bool running = true;

        /// <summary>
        /// With this constructor the client sends without credentials, and SmtpUsername and
        /// SmtpPassword stay null.
        /// </summary>
        public MailManager(String SmtpHost, int SmtpPort, String MailFrom)
        {
            this.SmtpHost = SmtpHost;
            this.SmtpPort = SmtpPort;
            this.MailFrom = MailFrom;
            SmtpUsername = null;
            SmtpPassword = null;

            smtpClient = new SmtpClient(SmtpHost, SmtpPort);
        }

        public MailManager(String SmtpHost, int SmtpPort, String SmtpUsername, String SmtpPassword, String MailFrom)
        {
            this.SmtpHost = SmtpHost;
            this.SmtpPort = SmtpPort;
            this.SmtpUsername = SmtpUsername;
            this.SmtpPassword = SmtpPassword;
            this.MailFrom = MailFrom;

            smtpClient = new SmtpClient(SmtpHost, SmtpPort);
            // Credentials are set only when a user name is given; the password is passed through
            // TextFunctions.toStringEmpty first.
            if (SmtpUsername != null)
            {
                smtpClient.Credentials = new NetworkCredential(SmtpUsername, TextFunctions.toStringEmpty(SmtpPassword));
            }
        }

        /// <summary>
        /// Wraps the single recipient in a list and uses the list overload.
        /// </summary>
        public void SendEmail(String Recipient, String Message, String Subject, MailPriority mailPriority)
        {
            List<String> recipients = new List<string>();
            recipients.Add(Recipient);
            SendEmail(recipients, Message, Subject, mailPriority);
        }

        /// <summary>
        /// Only queues the message, so nothing is sent until the next Run pass. A malformed address
        /// makes To.Add or MailAddress throw before the lock is taken, and then nothing is queued.
        /// </summary>
        public void SendEmail(List<String> Recipients, String Message, String Subject, MailPriority mailPriority)
        {
            MailMessage message = new MailMessage();

            foreach (String recip in Recipients)
            {
                message.To.Add(recip);
            }

            message.From = new MailAddress(MailFrom);
            message.Subject = Subject;
            message.Body = Message;
            message.Priority = mailPriority;
            // Run() takes and removes messages on its own thread, so the buffer is locked.
            lock (mailBuffer)
                mailBuffer.Add(message);
        }

        /// <summary>
        /// Every 5 seconds this tries every queued message, newest first. Walking backwards keeps
        /// the indexes of messages not yet visited valid after a removal, and messages queued
        /// meanwhile are added behind them. A message that fails to send stays queued and is
        /// retried on every pass.
        /// </summary>
        public void Run()
        {
            while (running)
            {
                // The sleep comes before the send pass, so even a message queued first waits up to
                // 5 seconds.
                Thread.Sleep(5000);

                if (mailBuffer.Count > 0)
                {
                    if (smtpClient != null)
                    {
                        for (int idx = mailBuffer.Count - 1; idx >= 0; idx--)
                        {
                            try
                            {
                                MailMessage mailMessage;
                                lock (mailBuffer)
                                    mailMessage = mailBuffer[idx];
                                // The message is sent before it is removed, so a failed send
                                // leaves it in the list. Send blocks the loop until the server
                                // answers or the send times out.
                                smtpClient.Send(mailMessage);
                                mailMessage.Dispose();
                                lock (mailBuffer)
                                    mailBuffer.Remove(mailMessage);
                            }
                            catch (Exception e)
                            {
                                LogFileHandler.writeToLogFileError("MailManager.Run(): failed to send email", e);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only clears the flag: it neither waits for Run to return nor sends the messages still
        /// queued.
        /// </summary>
        public void Terminate()
        {
            running = false;
        }

        /// <summary>
        /// Overload without credentials or attachments.
        /// </summary>
        public static void testEmailSettings(String Recipient, String From, String Subject, String Message, MailPriority mailPriority, String smtpHost, int smtpPort)
        {
            testEmailSettings(Recipient, From, Subject, Message, mailPriority, null, smtpHost, smtpPort, null, null);
        }

        public static void testEmailSettings(String Recipient, String From, String Subject, String Message, MailPriority mailPriority, String smtpHost, int smtpPort, String smtpUsername, String smtpPassword)
        {
            testEmailSettings(Recipient, From, Subject, Message, mailPriority, null, smtpHost, smtpPort, smtpUsername, smtpPassword);
        }

        /// <summary>
        /// Builds and sends one message synchronously. For each non-null attachment path, the
        /// file's creation, write and access times, name and size are copied into its
        /// Content-Disposition, so a missing file throws while the message is built. The message
        /// and the client are both disposed by their using blocks.
        /// </summary>
        public static void testEmailSettings(String Recipient, String From, String Subject, String Message, MailPriority mailPriority, List<String> Attachments, String smtpHost, int smtpPort, String smtpUsername, String smtpPassword)
        {
            SmtpClient smtpClient = null;
            try
            {
                using (MailMessage mailMessage = new MailMessage())
                {
                    mailMessage.To.Add(Recipient);
                    mailMessage.From = new MailAddress(From);
                    mailMessage.Subject = Subject;
                    mailMessage.Body = Message;
                    mailMessage.Priority = mailPriority;
                    if (Attachments != null)
                    {
                        foreach (String attachmentPath in Attachments)
                        {
                            if (attachmentPath != null)
                            {
                                Attachment attachment = new Attachment(attachmentPath);
                                ContentDisposition cDisposition = attachment.ContentDisposition;
                                cDisposition.CreationDate = System.IO.File.GetCreationTime(attachmentPath);
                                cDisposition.ModificationDate = System.IO.File.GetLastWriteTime(attachmentPath);
                                cDisposition.ReadDate = System.IO.File.GetLastAccessTime(attachmentPath);
                                cDisposition.FileName = Path.GetFileName(attachmentPath);
                                cDisposition.Size = new FileInfo(attachmentPath).Length;
                                cDisposition.DispositionType = DispositionTypeNames.Attachment;
                                mailMessage.Attachments.Add(attachment);
                            }
                        }
                    }

                    using (smtpClient = new SmtpClient(smtpHost, smtpPort))
                    {
                        // Credentials are set only for a non-empty user name; otherwise the server
                        // is contacted without authentication.
                        if (!TextFunctions.isEmptyString(smtpUsername) && !TextFunctions.isEmptyString(smtpUsername))
                        {
                            smtpClient.Credentials = new NetworkCredential(smtpUsername, smtpPassword);
                        }
                        smtpClient.Send(mailMessage);
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    smtpClient = null;
                }
                catch (Exception)
                { }
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public static void SendEmail(String Recipient, String From, String Subject, String Message, MailPriority mailPriority, String smtpHost, int smtpPort, String smtpUsername, String smtpPassword)
        {
            // Sends immediately through testEmailSettings rather than through the instance queue.
            testEmailSettings(Recipient, From, Subject, Message, mailPriority, smtpHost, smtpPort, smtpUsername, smtpPassword);
        }
    }
}
