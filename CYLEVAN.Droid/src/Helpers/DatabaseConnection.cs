/*
 * Opens the app's SQLite database on the first request and returns that same connection on every
 * later call, creating each table the data access classes use if it is not there yet.
 */
using System;
using System.IO;
using SQLite;
using CYLEVAN.Models;
using CYLEVAN.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(DatabaseConnection))]
namespace CYLEVAN.Droid.Helpers
{
    // The one connection to CYLEVAN.db3 in the Personal folder, shared by every data access class.
    public class DatabaseConnection : IDatabaseConnection
    {
        SQLiteConnection connection;

        public SQLiteConnection DbConnection()
        {
            // The lock makes the null check and the creation one step, so two first callers cannot
            // open two connections.
            lock (App.masterCollisionLock)
            {
                if (connection == null)
                {
                    var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CYLEVAN.db3");
                    connection = new SQLiteConnection(path);
                    // CreateTable keeps an existing table and its rows, so reopening the app does
                    // not lose stored data.
                    connection.CreateTable<Timeslot>();
                    connection.CreateTable<Session>();
                    connection.CreateTable<Room>();
                    connection.CreateTable<Speaker>();
                    connection.CreateTable<Partner>();
                    connection.CreateTable<GeneralInfo>();
                    connection.CreateTable<Alert>();
                    connection.CreateTable<SearchItem>();
                    connection.CreateTable<SelectedSession>();
                }
                return connection;
            }
        }
    }
}
