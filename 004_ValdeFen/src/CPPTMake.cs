namespace ValdeFen { }
