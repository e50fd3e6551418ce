CREATE TABLE users (user_id INTEGER PRIMARY KEY, user_name TEXT, password TEXT, email_id TEXT, user_role TEXT, profile_image TEXT);
